/*
 * Tracks aiming on each update, recording when the player starts aiming and when they last aimed;
 * for a dead player the context is left unchanged.
 */
using Aftermath.Client.Adapters;
using Aftermath.Client.GamePlay.Hints.Interfaces;
using Aftermath.Common;
using Aftermath.Common.WorldState;
using Aftermath.Common.Extensions;

namespace Aftermath.Client.GamePlay.Adapters.Hints
{
    public class UpdateHintContextAimedAdapter : IUpdateHintContextAdapter
    {
        private readonly IHintContext _hintContext;

        public UpdateHintContextAimedAdapter(
            IHintContext hintContext)
        {
            _hintContext = hintContext;
        }
        
        public IHintContext Adapt(GameState gs, uint playerId)
        {
            if (gs.IsDead(playerId))
            {
                return _hintContext;
            }
            
            var aimingComponent = gs.WorldState.Aiming[playerId];

            // WasAiming keeps the state from the previous call, so the start time is stamped only
            // on the call where aiming begins, while LastTimeAimed advances on every aiming call.
            if (aimingComponent != null)
            {
                if (!_hintContext.HelperHintsModel.WasAiming)
                {
                    _hintContext.DisappearanceHintsStateModel.LastTimeStartAimed = gs.Time; 
                }
                _hintContext.HelperHintsModel.WasAiming = true;
                _hintContext.AppearanceHintsStateModel.LastTimeAimed = gs.Time;
            }
            else
            {
                // While the player stays out of aim, the start time is held at int.MaxValue; on
                // the first call after aiming stops it keeps its old value for that call.
                if (!_hintContext.HelperHintsModel.WasAiming)
                {
                    _hintContext.DisappearanceHintsStateModel.LastTimeStartAimed = int.MaxValue;
                }                
                _hintContext.HelperHintsModel.WasAiming = false;
            }
            
            return _hintContext;
        }
    }
}
