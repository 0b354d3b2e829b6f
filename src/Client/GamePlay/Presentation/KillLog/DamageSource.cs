/*
 * Empty base type that Grenade, Barrel and Weapon derive from.
 */
namespace Aftermath.Client.GamePlay.Presentation.KillLog
{
    public abstract class DamageSource
    {
    }
}
