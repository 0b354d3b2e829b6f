/*
 * Parts of a shot effect that are placed separately: muzzle flash and bullet.
 */
namespace Aftermath.Client.GamePlay.Views
{
    public enum ShootingSubEffectId
    {
        MuzzleFlash,
        Bullet
    }
}
