namespace Aftermath.Client.GamePlay.Presentation.ViewModels
{
    /// <summary>
    /// Empty model type; the disconnected window needs no data.
    /// </summary>
    public sealed class DisconnectedModel
    {
    }
}
