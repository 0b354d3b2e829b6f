/*
 * Damage source returned whenever a kill carries the Grenade flag.
 */
namespace Aftermath.Client.GamePlay.Presentation.KillLog
{
    public sealed class Grenade : DamageSource
    {
    }
}
