namespace Aftermath.Client.Views.Effects {
    /// <summary>
    /// A shot effect whose parameters carry the target the shot flies to.
    /// </summary>
    public interface IShotEffect : ICustomizableEffect<ShotEffectParameters> {
    }
}
