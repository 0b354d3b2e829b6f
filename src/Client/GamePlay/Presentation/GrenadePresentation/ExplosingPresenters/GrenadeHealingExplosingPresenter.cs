/*
 * When a grenade view in heal mode is torn down, spawns a pooled healing effect at the grenade's
 * position and plays it with an ally flag. Other grenades produce nothing.
 */
using Aftermath.Client.GamePlay.Core;
using Aftermath.Client.GamePlay.Providers;
using Aftermath.Client.GamePlay.Views;
using Aftermath.Client.GamePlay.Views.Grenades;

namespace Aftermath.Client.GamePlay.Presentation.GrenadePresentation.ExplosingPresenters
{
    public class GrenadeHealingExplosingPresenter : IGrenadeExplodingPresenter
    {
        private readonly GrenadeHealingExplosingView.Pool _damageEffectPool;
        private readonly IPlayerAvatarIdService _playerAvatarId;

        public GrenadeHealingExplosingPresenter(GrenadeHealingExplosingView.Pool damageEffectPool, IPlayerAvatarIdService playerAvatarId)
        {
            _damageEffectPool = damageEffectPool;
            _playerAvatarId = playerAvatarId;
        }

        public void Explode(ProcessedGameStateData stateData, uint componentId,
            IEntityView view)
        {
            var grenade = (GrenadeView) view;
            if (grenade.GrenadeHealMode)
            {
                // Uses the same team test as the barrier effect: the owner's and the local
                // player's client entries in the rule book must share a team id. It is computed
                // before an effect is taken from the pool.
                var isAlly = stateData.ProcessedState.RuleBook.Client[grenade.OwnerId].Team.Id ==
                             stateData.ProcessedState.RuleBook.Client[_playerAvatarId.Get()].Team.Id;
                var damageEffect = _damageEffectPool.Spawn();
                damageEffect.transform.position = view.Transform.position;
                damageEffect.Play(isAlly, _damageEffectPool);
            }
        }
    }
}
