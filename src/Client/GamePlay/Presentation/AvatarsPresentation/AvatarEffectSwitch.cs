using Aftermath.Client.Views.Effects;

namespace Aftermath.Client.GamePlay.Presentation.AvatarsPresentation
{
    /// <summary>
    /// Starts an effect when it should run and is not running, and stops it in the opposite case,
    /// so an effect is never restarted every frame.
    /// </summary>
    internal static class AvatarEffectSwitch
    {
        public static void Set(IEffect effect, bool isActive)
        {
            if (effect == null)
                return;

            if (isActive && !effect.IsPlaying)
            {
                effect.Play();
            }
            else if (!isActive && effect.IsPlaying)
            {
                effect.Stop();
            }
        }
    }
}
