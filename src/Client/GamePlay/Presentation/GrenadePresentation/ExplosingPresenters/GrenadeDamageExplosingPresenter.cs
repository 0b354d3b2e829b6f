/*
 * When a grenade view in explosion-damage mode is torn down, spawns a pooled damage effect at the
 * grenade's position and plays it with the grenade's explosion radius. Other grenades produce
 * nothing.
 */
using Aftermath.Client.GamePlay.Core;
using Aftermath.Client.GamePlay.Views;
using Aftermath.Client.GamePlay.Views.Grenades;

namespace Aftermath.Client.GamePlay.Presentation.GrenadePresentation.ExplosingPresenters
{
    public class GrenadeDamageExplosingPresenter : IGrenadeExplodingPresenter
    {
        private readonly DamageExplosiveGrenadeEffect.Pool _damageEffectPool;

        public GrenadeDamageExplosingPresenter(DamageExplosiveGrenadeEffect.Pool damageEffectPool)
        {
            _damageEffectPool = damageEffectPool;
        }

        public void Explode(ProcessedGameStateData stateData, uint componentId,
            IEntityView view)
        {
            var grenade = (GrenadeView) view;
            if (grenade.GrenadeExplosingDamageMode)
            {
                var damageEffect = _damageEffectPool.Spawn();
                // Position is set before Play is called, and the pool is passed along to Play.
                damageEffect.transform.position = view.Transform.position;
                damageEffect.Play(grenade.GrenadeExplosingRadius, _damageEffectPool);
            }
        }
    }
}
