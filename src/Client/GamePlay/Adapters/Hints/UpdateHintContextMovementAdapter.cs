using Aftermath.Client.Adapters;
using Aftermath.Client.GamePlay.Hints.Interfaces;
using Aftermath.Common;
using Aftermath.Common.WorldState;
using Aftermath.Common.Extensions;

namespace Aftermath.Client.GamePlay.Adapters.Hints
{
    /// <summary>
    /// Tracks the player's movement: the last tick it moved, and when its current movement started;
    /// LastTimeStartMoved is int.MaxValue while not moving.
    /// </summary>
    public class UpdateHintContextMovementAdapter : IUpdateHintContextAdapter
    {
        private readonly IHintContext _hintContext;

        public UpdateHintContextMovementAdapter(
            IHintContext hintContext)
        {
            _hintContext = hintContext;
        }

        public IHintContext Adapt(GameState gs, uint playerId)
        {
            // Dead players leave the movement state untouched until they are alive again.
            if (gs.IsDead(playerId))
            {
                return _hintContext;
            }

            var movement = gs.WorldState.Movement[playerId];
            var isMoving = movement != null && (movement.Velocity.x != 0f || movement.Velocity.y != 0f);

            if (isMoving)
            {
                // The start time is set only on the transition into movement.
                if (!_hintContext.HelperHintsModel.WasMovement)
                {
                    _hintContext.DisappearanceHintsStateModel.LastTimeStartMoved = gs.Time;
                }
                _hintContext.AppearanceHintsStateModel.LastTimePlayerMove = gs.Time;
            }
            else
            {
                _hintContext.DisappearanceHintsStateModel.LastTimeStartMoved = int.MaxValue;
            }

            _hintContext.HelperHintsModel.WasMovement = isMoving;

            return _hintContext;
        }
    }
}
