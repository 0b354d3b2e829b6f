/*
 * When a grenade view in barrier mode is torn down, spawns a pooled barrier effect at the
 * grenade's position and plays it as ally or enemy. Grenades without barrier mode produce nothing.
 */
using Aftermath.Client.GamePlay.Core;
using Aftermath.Client.GamePlay.Providers;
using Aftermath.Client.GamePlay.Views;
using Aftermath.Client.GamePlay.Views.Grenades;

namespace Aftermath.Client.GamePlay.Presentation.GrenadePresentation.ExplosingPresenters
{
    public class GrenadeBarrierExplosingPresenter : IGrenadeExplodingPresenter
    {
        private readonly GrenadeBarrierExplosingView.Pool _damageEffectPool;
        private readonly IPlayerAvatarIdService _playerAvatarId;

        public GrenadeBarrierExplosingPresenter(GrenadeBarrierExplosingView.Pool damageEffectPool, IPlayerAvatarIdService playerAvatarId)
        {
            _damageEffectPool = damageEffectPool;
            _playerAvatarId = playerAvatarId;
        }

        public void Explode(ProcessedGameStateData stateData, uint componentId,
            IEntityView view)
        {
            var grenade = (GrenadeView) view;
            if (grenade.GrenadeBarrierMode)
            {
                var damageEffect = _damageEffectPool.Spawn();
                damageEffect.transform.position = view.Transform.position;
                // Ally means the grenade owner's client entry in the rule book has the same team
                // id as the local player's entry.
                var isAlly = stateData.ProcessedState.RuleBook.Client[grenade.OwnerId].Team.Id ==
                             stateData.ProcessedState.RuleBook.Client[_playerAvatarId.Get()].Team.Id;
                // The pool is passed to Play along with the ally flag.
                damageEffect.Play(isAlly, _damageEffectPool);
            }
        }
    }
}
