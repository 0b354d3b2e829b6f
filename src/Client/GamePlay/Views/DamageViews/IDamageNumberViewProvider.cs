/*
 * Spawns damage number views and takes them back when done.
 */
namespace Aftermath.Client.GamePlay.Views.DamageViews
{
    public interface IDamageNumberViewProvider
    {
        DamageNumberView SpawnView();
        void DespawnView(DamageNumberView view);
    }
}
