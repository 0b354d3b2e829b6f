/*
 * Damage source used for kills through a medium or without a source avatar.
 */
namespace Aftermath.Client.GamePlay.Presentation.KillLog
{
    public sealed class Barrel : DamageSource
    {
    }
}
