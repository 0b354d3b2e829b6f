/*
 * Whether a hint is shown in the UI layer or in the world.
 */
namespace Aftermath.Client.GamePlay.Hints
{
    public enum HintPlace
    {
        UI,
        World
    }
}
