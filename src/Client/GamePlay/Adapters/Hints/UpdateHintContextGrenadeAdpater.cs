/*
 * For a living player, updates grenade hint state on each call: whether the cooldown has ended,
 * whether a grenade is held, and, once a throw ends, when it finished and how many throws
 * occurred. WasThrowingGrenade and FinishThrowingGrenade carry the throw across calls. The count
 * therefore changes only on the first call after the throwing component disappears.
 */
using Aftermath.Client.Adapters;
using Aftermath.Client.GamePlay.Hints.Interfaces;
using Aftermath.ClientConfigs;
using Aftermath.Common;
using Aftermath.Common.WorldState;
using Aftermath.Common.Extensions;

namespace Aftermath.Client.GamePlay.Adapters.Hints
{
    public class UpdateHintContextGrenadeAdpater : IUpdateHintContextAdapter
    {
        private readonly GrenadesConfig _grenadesConfig;
        private readonly IHintContext _hintContext;

        public UpdateHintContextGrenadeAdpater(
            GrenadesConfig grenadesConfig,
            IHintContext hintContext)
        {
            _grenadesConfig = grenadesConfig;
            _hintContext = hintContext;
        }
        
        public IHintContext Adapt(GameState gs, uint playerId)
        {
            if (gs.IsDead(playerId))
            {
                return _hintContext;
            }

            var grenadeCooldown = gs.WorldState.GrenadeCooldown[playerId];
            // The grenade is ready once the cooldown end time is at or before the current time,
            // e.g. an end time of 300 is ready from time 300 on.
            _hintContext.AppearanceHintsStateModel.IsGrenadeReady = grenadeCooldown.EndTime <= gs.Time;

            var grenadeInHand = gs.WorldState.GrenadeInHand[playerId];
            if (grenadeInHand != null)
            {
                // While a grenade is held, the current weapon type is overwritten with the grenade
                // id from the config.
                _hintContext.AppearanceHintsStateModel.NowWithWeapon.WeaponType = _grenadesConfig.GrenadeId;
            }

            var throwingGrenade = gs.WorldState.ThrowingGrenade[playerId];

            if (throwingGrenade != null)
            {
                _hintContext.HelperHintsModel.WasThrowingGrenade = true;
                _hintContext.HelperHintsModel.FinishThrowingGrenade = throwingGrenade.FinishTime;
            }
            else
            {
                // A throw is counted only on the first call after throwing ends. Each grenade
                // entity the player owns at that moment adds one, so two owned grenades add two
                // and none adds nothing.
                if (_hintContext.HelperHintsModel.WasThrowingGrenade)
                {
                    foreach (var grenadePair in gs.WorldState.Grenade.ComponentValues)
                    {
                        if (grenadePair.Owner.Id == playerId)
                        {
                            _hintContext.DisappearanceHintsStateModel.LastTimeThrownGrenade =
                                _hintContext.HelperHintsModel.FinishThrowingGrenade;
                            _hintContext.MasteryHintsStateModel.CountThrownGrenade++;
                        }
                    }
                }

                _hintContext.HelperHintsModel.WasThrowingGrenade = false;
            }

            return _hintContext;
        }
    }
}
