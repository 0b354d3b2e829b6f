/*
 * Spawns crosshair views and takes them back when done.
 */
namespace Aftermath.Client.GamePlay.Views.Aiming
{
    public interface ICrosshairViewProvider
    {
        CrosshairView SpawnView();
        void DespawnView(CrosshairView view);
    }
}
