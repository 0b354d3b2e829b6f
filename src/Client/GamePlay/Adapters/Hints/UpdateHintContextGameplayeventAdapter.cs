/*
 * Scans the current gameplay events for ammo pickups the given player started, recording the
 * pickup time for each ammo kind and counting pickups for mastery hints; there is no death check.
 */
using Aftermath.Client.Adapters;
using Aftermath.Client.GamePlay.Hints.Interfaces;
using Aftermath.Common;
using Aftermath.Common.WorldState.FloatingMessages;

namespace Aftermath.Client.GamePlay.Adapters.Hints
{
    public class UpdateHintContextGameplayeventAdapter : IUpdateHintContextAdapter
    {
        private readonly IHintContext _hintContext;

        public UpdateHintContextGameplayeventAdapter(
            IHintContext hintContext)
        {
            _hintContext = hintContext;
        }
        
        public IHintContext Adapt(GameState gs, uint playerId)
        {
            foreach (var gameplayEventPair in gs.WorldState.GameplayEvent)
            {
                // Events started by anyone else are ignored.
                if (gameplayEventPair.Value.Initiator.Id != playerId)
                {
                    continue;
                }

                // Primary and secondary pickups update separate timestamps, while both kinds add
                // to the same count below.
                if (gameplayEventPair.Value.Type == GameplayEventType.PrimaryAmmoPickup)
                {
                    _hintContext.DisappearanceHintsStateModel.LastTimePrimaryAmmoCollected = gs.Time;
                }
                else if (gameplayEventPair.Value.Type == GameplayEventType.SecondaryAmmoPickup)
                {
                    _hintContext.DisappearanceHintsStateModel.LastTimeSecondaryAmmoCollected = gs.Time;
                }
                else
                {
                    continue;
                }
                // Counts only the two ammo pickup types the player initiated.
                _hintContext.MasteryHintsStateModel.CountAmmoCollected++;
            }

            return _hintContext;
        }
    }
}
