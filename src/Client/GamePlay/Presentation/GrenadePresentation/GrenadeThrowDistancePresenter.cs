/*
 * Draws or hides the grenade aiming guide, for the local player's avatar only. When the avatar
 * holds a grenade and its aim input is above the cancel threshold without a cancel flag,
 * GrenadeUtils derives the throw distance, launch angle and initial velocity from the grenade
 * config. The effect kind comes from the character stats. All of these go to the avatar's
 * GrenadeThrowDistanceView. Otherwise the view is hidden, except when there is no input for the
 * id, which leaves it as it was.
 */
using Aftermath.Client.GamePlay.Core;
using UnityEngine;
using Aftermath.Client.GamePlay.Providers;
using Aftermath.Client.GamePlay.Views;
using Aftermath.Client.GamePlay.Views.Grenades;
using Aftermath.Common.RuleBook;
using Aftermath.Common.Utils;
using Aftermath.Common.Input;
using JetBrains.Annotations;
using Volatile;

namespace Aftermath.Client.GamePlay.Presentation.GrenadePresentation
{
    [UsedImplicitly]
    public class GrenadeThrowDistancePresenter : IComponentPresenter
    {
        private readonly IPlayerAvatarIdService _avatarIdService;

        public GrenadeThrowDistancePresenter(IPlayerAvatarIdService avatarIdService)
        {
            _avatarIdService = avatarIdService;
        }

        public void InitComponent(ProcessedGameStateData gs, uint id, IEntityView view)
        {
        }

        public void UpdateComponent(ProcessedGameStateData gs, uint id, IEntityView view)
        {
            // Ids other than the local avatar's return here, before the AvatarView cast.
            if (_avatarIdService.Get() != id)
            {
                return;
            }

            var avatarView = (AvatarView)view;
            var grenadeInHand = gs.ProcessedState.WorldState.GrenadeInHand[id];
            if (grenadeInHand != null)
            {
                var input = gs.ProcessedState.Input.Input[id];
                // With no input entry, the method returns without hiding, so the guide keeps its
                // last drawn state.
                if (input == null)
                {
                    return;
                }

                // This one input magnitude serves both as the cancel test and as the distance
                // fraction passed to GrenadeUtils.
                var throwDistanceCompressed01 = input.AimMagnitudeCompressed;
                // Grenade settings are always read from the config entry keyed 1u, whichever
                // grenade is held.
                var grenadeConfig = gs.ProcessedState.RuleBook.GrenadeConfig[1u];

                // At or below the threshold, or when the input marks the grenade canceled, the
                // guide is hidden.
                if (throwDistanceCompressed01 > grenadeConfig.GrenadeCancelTreshold &&
                    !input.GrenadeIsCanceled)
                {
                    var throwDistance = GrenadeUtils.GetThrowDistance(grenadeConfig.MinThrowDistance, grenadeConfig.MaxThrowDistance,
                                                                       throwDistanceCompressed01);
                    var initialVelocity = GrenadeUtils.GetGrenadeInitialVelocity(
                        grenadeConfig.MinThrowDistance, grenadeConfig.MaxThrowDistance,
                        throwDistance, grenadeConfig.MinThrowAngle, grenadeConfig.MaxThrowAngle, grenadeConfig.Gravity, grenadeConfig.TallWallHeight);
                    // Holds the angle GrenadeUtils returns for the current throw distance, not the
                    // configured minimum.
                    var minThrowAngle =
                        GrenadeUtils.GetThrowAngle(grenadeConfig.MinThrowDistance, grenadeConfig.MaxThrowDistance,
                                                    throwDistance, grenadeConfig.MinThrowAngle, grenadeConfig.MaxThrowAngle);

                    var characterStats = gs.ProcessedState.WorldState.CharacterStats[id];
                    var explosingRadius = characterStats.GrenadeExplosingRadius;
                    // Heal mode takes precedence over barrier mode. With neither flag set, the
                    // effect is Explosive.
                    var grenadeEffect = characterStats.GrenadeHealMode ? GrenadeThrowDistanceView.GrenadeEffect.Healing :
                                        characterStats.GrenadeBarrierMode ? GrenadeThrowDistanceView.GrenadeEffect.Barrier :
                                        GrenadeThrowDistanceView.GrenadeEffect.Explosive;
                    var startPointR = grenadeConfig.R;
                    // StartingHeight goes into y and StartingLocalY into z of the local start
                    // point.
                    var startingPoint = new Vector3(grenadeConfig.StartingLocalX, grenadeConfig.StartingHeight, grenadeConfig.StartingLocalY);

                    avatarView.GrenadeThrowDistanceView.ShowDistance(startingPoint, startPointR, throwDistance, minThrowAngle,
                                                                      initialVelocity.magnitude, grenadeConfig.Gravity,
                                                                      explosingRadius, grenadeEffect);
                }
                else
                {
                    avatarView.GrenadeThrowDistanceView.Hide();
                }
            }
            else
            {
                avatarView.GrenadeThrowDistanceView.Hide();
            }
        }
    }
}
