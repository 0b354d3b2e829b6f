/*
 * Tracks the player's invincibility for resurrection hints, stamping a start time when the
 * invincibility component appears and flagging the player as resurrecting while it lasts; there is
 * no death check.
 */
using Aftermath.Client.Adapters;
using Aftermath.Client.GamePlay.Hints.Interfaces;
using Aftermath.Common;

namespace Aftermath.Client.GamePlay.Adapters.Hints
{
    public class UpdateHintContextInvincibilityAdapter : IUpdateHintContextAdapter
    {
        private readonly IHintContext _hintContext;

        public UpdateHintContextInvincibilityAdapter(
            IHintContext hintContext)
        {
            _hintContext = hintContext;
        }

        public IHintContext Adapt(GameState gs, uint playerId)
        {
            var invincibilityComponent = gs.WorldState.Invincibility[playerId];

            // WasResurrected holds the previous call's state, so StartTimeResurrected is set only
            // on the call where invincibility begins, and is held at int.MaxValue while none has
            // begun. The first call after invincibility ends keeps the old start time.
            if (invincibilityComponent != null)
            {
                if (!_hintContext.HelperHintsModel.WasResurrected)
                {
                    _hintContext.AppearanceHintsStateModel.StartTimeResurrected = gs.Time;
                }
                _hintContext.AppearanceHintsStateModel.IsPlayerResurrecting = true;
                _hintContext.HelperHintsModel.WasResurrected = true;
            }
            else
            {
                if (!_hintContext.HelperHintsModel.WasResurrected)
                {
                    _hintContext.AppearanceHintsStateModel.StartTimeResurrected = int.MaxValue;
                }
                _hintContext.AppearanceHintsStateModel.IsPlayerResurrecting = false;
                _hintContext.HelperHintsModel.WasResurrected = false;
            }
            
            return _hintContext;
        }
    }
}
