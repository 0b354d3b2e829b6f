/*
 * For a living player, updates the hint context on each call with the player's position relative
 * to same-layer healing pools and barrier shields. It also records whether an ally is within the
 * player's passive heal radius and whether the player is invisible. For each area it keeps a near
 * flag and an entry time in the helper model, derives stay durations for the mastery model and
 * marks objects of interest on the appearance model. It stamps disappearance times when the player
 * leaves. Entity id 0 and time 0 act as none values, and int.MaxValue marks a disappearance that
 * has not happened yet.
 */
using Aftermath.Client.Adapters;
using Aftermath.Client.GamePlay.Hints.Interfaces;
using Aftermath.Client.GamePlay.Models.Hints;
using Aftermath.ClientConfigs.Hints;
using Aftermath.Common;
using Aftermath.Common.Extensions;
using Aftermath.Common.WorldState;

namespace Aftermath.Client.GamePlay.Adapters.Hints
{
    public class UpdateHintContextClassSpecialAdapter : IUpdateHintContextAdapter
    {
        private readonly HintsConfig _hintsConfig;
        private readonly IHintContext _hintContext;

        public UpdateHintContextClassSpecialAdapter(
            HintsConfig hintsConfig,
            IHintContext hintContext)
        {
            _hintsConfig = hintsConfig;
            _hintContext = hintContext;
        }
        
        public IHintContext Adapt(GameState gs, uint playerId)
        {
            if (gs.IsDead(playerId))
            {
                return _hintContext;
            }
            
            #region ToMuchNearObject
            
            var hostilityLayer = gs.WorldState.HostilityGroup[playerId].HostilityLayer;
            var myTransform = gs.WorldState.Transform[playerId];
            var myCircleComponent = gs.WorldState.DynamicCircleCollider[playerId];
            // range is added to the squared radius without being squared itself. With
            // HealingRadius 3 and range 4, the near test passes below a squared distance of 13
            // (about 3.6 units), while being inside needs a squared distance below 9.
            var range = _hintsConfig.GetRadiusOfInterest(ObjectOfInterest.HealingPool);

            // Both stay 0 when nothing matches: nearest ends as the last near pool seen, stayed as
            // the first pool the player is inside.
            uint nearestHealingPool = 0;
            uint stayedInHealingPool = 0;
            foreach (var healingPoolPair in gs.WorldState.HealingPool)
            {
                var healingPoolHostilityLayer = gs.WorldState.HostilityGroup[healingPoolPair.Key].HostilityLayer;
                
                // Only pools on the player's own hostility layer count.
                if (hostilityLayer != healingPoolHostilityLayer)
                {
                    continue;
                }
                
                var healingPoolTransform = gs.WorldState.Transform[healingPoolPair.Key];
                var radiusSqr = healingPoolPair.Value.HealingRadius * healingPoolPair.Value.HealingRadius;
                var magnitudeWithCollidersSqr = (myTransform.Position - healingPoolTransform.Position).sqrMagnitude;

                if (magnitudeWithCollidersSqr < radiusSqr + range)
                {
                    nearestHealingPool = healingPoolPair.Key;
                    _hintContext.HelperHintsModel.WasNearHealingPool = true;
                    _hintContext.AppearanceHintsStateModel.SetObjectOfInterestState(ObjectOfInterest.HealingPool, true, healingPoolPair.Key);
                    // While the player is near, the disappearance time is held at int.MaxValue, so
                    // it only gets a real time when the player leaves.
                    _hintContext.DisappearanceHintsStateModel.LastTimeHealingPoolDisappeared = int.MaxValue;

                    if (magnitudeWithCollidersSqr < radiusSqr)
                    {
                        stayedInHealingPool = healingPoolPair.Key;
                        // The entry time is stamped once and kept while the player stays inside,
                        // so the duration grows on each call; e.g. entering at time 100 and
                        // checking at 160 gives 60.
                        if (_hintContext.HelperHintsModel.StayedInHealingPool == 0)
                        {
                            _hintContext.HelperHintsModel.StayedInHealingPool = gs.Time;
                        }

                        _hintContext.MasteryHintsStateModel.DurationStayedInHealingPool = gs.Time - _hintContext.HelperHintsModel.StayedInHealingPool;
                        // Stops at the first pool the player is inside, so no later pool overrides
                        // it.
                        break;
                    }
                }
            }

            // Being inside no pool resets the stay timer and duration; the near state is cleared
            // only when no pool was near at all.
            if (nearestHealingPool == 0 || stayedInHealingPool == 0)
            {
                _hintContext.HelperHintsModel.StayedInHealingPool = 0;
                _hintContext.MasteryHintsStateModel.DurationStayedInHealingPool = 0;
                
                if (nearestHealingPool == 0)
                {
                    // The disappearance time is stamped only on the call where the player leaves
                    // the last near pool, because WasNearHealingPool is cleared right after.
                    if (_hintContext.HelperHintsModel.WasNearHealingPool)
                    {
                        _hintContext.DisappearanceHintsStateModel.LastTimeHealingPoolDisappeared = gs.Time;
                    }
                    _hintContext.HelperHintsModel.WasNearHealingPool = false;
                    _hintContext.AppearanceHintsStateModel.SetObjectOfInterestState(
                        ObjectOfInterest.HealingPool, false, default);
                }
            }
            
            #endregion

            #region ToMuchNearObject
            
            // Repeats the healing-pool logic for barrier shields, using BarrierRadius, the
            // barrier's own range and the barrier helper fields.
            range = _hintsConfig.GetRadiusOfInterest(ObjectOfInterest.Barrier);

            uint nearestBarrier = 0;
            uint stayedInBarrier = 0;
            foreach (var barrierShieldPair in gs.WorldState.BarrierShield)
            {
                var barrierShieldLayer = gs.WorldState.HostilityGroup[barrierShieldPair.Key].HostilityLayer;

                if (hostilityLayer != barrierShieldLayer)
                {
                    continue;
                }

                var barrierShieldTransform = gs.WorldState.Transform[barrierShieldPair.Key];
                var radiusSqr = barrierShieldPair.Value.BarrierRadius * barrierShieldPair.Value.BarrierRadius;
                var magnitudeWithCollidersSqr = (myTransform.Position - barrierShieldTransform.Position).sqrMagnitude;

                if (magnitudeWithCollidersSqr < radiusSqr + range)
                {
                    nearestBarrier = barrierShieldPair.Key;
                    _hintContext.AppearanceHintsStateModel.SetObjectOfInterestState(
                        ObjectOfInterest.Barrier, true, barrierShieldPair.Key);
                    _hintContext.HelperHintsModel.WasNearBarrier = true;
                    _hintContext.DisappearanceHintsStateModel.LastTimeBarrierDisappeared = int.MaxValue;
                    
                    if (magnitudeWithCollidersSqr < radiusSqr)
                    {
                        stayedInBarrier = barrierShieldPair.Key;
                        
                        if (_hintContext.HelperHintsModel.StayedInBarrier == 0)
                        {
                            _hintContext.HelperHintsModel.StayedInBarrier = gs.Time;
                        }

                        _hintContext.MasteryHintsStateModel.DurationStayedInBarrier = gs.Time - _hintContext.HelperHintsModel.StayedInBarrier;
                        break;
                    }
                }
            }

            if (nearestBarrier == 0 || stayedInBarrier == 0)
            {
                _hintContext.HelperHintsModel.StayedInBarrier = 0;
                _hintContext.MasteryHintsStateModel.DurationStayedInBarrier = 0;
                
                if (nearestBarrier == 0)
                {
                    if (_hintContext.HelperHintsModel.WasNearBarrier)
                    {
                        _hintContext.DisappearanceHintsStateModel.LastTimeBarrierDisappeared = gs.Time;
                    }
                    _hintContext.HelperHintsModel.WasNearBarrier = false;
                    _hintContext.AppearanceHintsStateModel.SetObjectOfInterestState(
                        ObjectOfInterest.Barrier, false, default);
                }
            }
            
            #endregion

            #region StayedInHealingPassive

            // Reused to hold the ally found within heal range.
            nearestHealingPool = 0;

            var characterStatsComponent = gs.WorldState.CharacterStats[playerId];

            // Runs only for players that have stats and a nonzero HealRadius; otherwise the
            // passive-zone timer and duration keep their previous values.
            if (characterStatsComponent != null && characterStatsComponent.HealRadius != 0)
            {
                foreach (var allyId in _hintContext.HelperHintsModel.AllyIds)
                {
                    var avatarTransform = gs.WorldState.Transform[allyId];
                    var magnitudeHeal = (avatarTransform.Position - myTransform.Position).magnitude;
                
                    // Unlike the squared tests above, this compares plain distance against
                    // HealRadius plus the player's collider radius, e.g. 5 plus 0.5 allows up to
                    // 5.5 units.
                    if (magnitudeHeal <= characterStatsComponent.HealRadius + myCircleComponent.Radius)
                    {
                        nearestHealingPool = allyId;

                        if (_hintContext.HelperHintsModel.StayedInHealingPassive == 0)
                        {
                            _hintContext.HelperHintsModel.StayedInHealingPassive = gs.Time;
                        }

                        _hintContext.MasteryHintsStateModel.DurationStayedInHealingPassiveZone = gs.Time - _hintContext.HelperHintsModel.StayedInHealingPassive;
                        break;
                    }
                }

                // With no ally in range, the passive-zone timer and duration are reset.
                if (nearestHealingPool == 0)
                {
                    _hintContext.MasteryHintsStateModel.DurationStayedInHealingPassiveZone = 0;
                    _hintContext.HelperHintsModel.StayedInHealingPassive = 0;
                }
            }
            #endregion

            #region Invisibility
            
            var invisibleComponent = gs.WorldState.Invisible[playerId];
                
            if (invisibleComponent != null)
            {
                // IsInvisibilityNow still holds the previous call's state here, so the activation
                // time is stamped only on the call where invisibility begins.
                if (!_hintContext.AppearanceHintsStateModel.IsInvisibilityNow)
                {
                    _hintContext.DisappearanceHintsStateModel.LastTimeInvisibiltyActivated = gs.Time;
                }
                _hintContext.AppearanceHintsStateModel.IsInvisibilityNow = true;
            }
            else
            {
                // Set to int.MaxValue on every call without invisibility.
                _hintContext.DisappearanceHintsStateModel.LastTimeInvisibiltyActivated = int.MaxValue;
                _hintContext.AppearanceHintsStateModel.IsInvisibilityNow = false;
            }

            return _hintContext;

            #endregion
        }
    }
}
