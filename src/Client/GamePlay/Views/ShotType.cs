/*
 * Whether a weapon's shot effect loops or plays once.
 */
namespace Aftermath.Client.GamePlay.Views
{
    public enum ShotType
    {
        LoopShot,
        SingleShot
    }
}
