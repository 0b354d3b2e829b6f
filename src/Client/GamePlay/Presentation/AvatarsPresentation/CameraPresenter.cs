/*
 * Points the camera rig at the local player's avatar and, on each update, shifts it along the
 * avatar's aim or facing direction depending on current input. InitComponent hands the avatar's
 * transform to the CameraController once. UpdateComponent reads the current weapon and aiming
 * state from the processed game state, picks offsets from the movement parameters or the
 * per-weapon parameters, and then either applies or resets the offset. Both methods return at once
 * for any entity that is not the local player.
 */
using System.Collections.Generic;
using Aftermath.Client.GamePlay.Core;
using Aftermath.Client.GamePlay.Presentation.Utilities;
using Aftermath.Client.GamePlay.Providers;
using Aftermath.Client.GamePlay.Views;
using Aftermath.Client.Models;
using Aftermath.ClientConfigs;
using Aftermath.Common.RuleBook;
using Aftermath.Common.Utils;
using Aftermath.Common.WorldState;
using UnityEngine;

namespace Aftermath.Client.GamePlay.Presentation.AvatarsPresentation
{
    public sealed class CameraPresenter : IComponentPresenter
    {
        private readonly CameraController _cameraController;
        /// <summary>
        /// Per-weapon camera offsets keyed by the item type name of the equipped weapon; a weapon
        /// whose name is missing makes UpdateComponent throw KeyNotFoundException.
        /// </summary>
        private readonly Dictionary<string, CameraParameters> _weaponCameraParameterses;
        private readonly IPlayerAvatarIdService _avatarIdService;
        private readonly InputData _inputData;
        private readonly CameraParameters _movementParameters;

        public CameraPresenter(CameraController cameraController,
                               Dictionary<string, CameraParameters> weaponsCameraSettings,
                               IPlayerAvatarIdService avatarIdService,
                               InputData inputData,
                               CameraParameters movementParameters)
        {
            _cameraController = cameraController;
            _weaponCameraParameterses = weaponsCameraSettings;
            _avatarIdService = avatarIdService;
            _inputData = inputData;
            _movementParameters = movementParameters;
        }

        public void InitComponent(ProcessedGameStateData stateData, uint id, IEntityView view)
        {
            if (!CommonUtils.IsLocalPlayer(id, _avatarIdService.Get()))
            {
                return;
            }

            _cameraController.Target = view.Transform;
        }
        
        public void UpdateComponent(ProcessedGameStateData stateData, uint id, IEntityView view)
        {
            if (!CommonUtils.IsLocalPlayer(id, _avatarIdService.Get()))
            {
                return;
            }

            var gameState = stateData.ProcessedState;
            var currentWeapon = gameState.WorldState.CurrentWeapon[id];
            var aiming = gameState.WorldState.Aiming[id];
            // Without a current weapon the offset is left as it was, neither applied nor reset.
            if (currentWeapon == null)
            {
                return;
            }

            var weaponInstance = gameState.RuleBook.ItemInstance[currentWeapon.Weapon.Id];
            var weaponKey = weaponInstance.ItemType.ItemType.Name;
            var cameraParameters = _weaponCameraParameterses[weaponKey];
            // An active aiming component takes precedence over the avatar's own forward vector;
            // the aim direction is normalized so only its heading matters.
            var cameraDirection = aiming == null
                ? view.Transform.forward
                : aiming.Direction.GetUnityPosition().normalized;
            var offsetUp = 0f;
            var offsetDown = 0f;
            if (_inputData.MoveDirection.sqrMagnitude > 0)
            {
                offsetUp = _movementParameters.OffsetUp;
                offsetDown = _movementParameters.OffsetDown;
            }
            
            // Rotation input is checked second, so when move and rotate input are both present the
            // weapon's offsets replace the movement offsets.
            if (_inputData.RotateDirection.sqrMagnitude > 0)
            {
                offsetUp = cameraParameters.OffsetUp;
                offsetDown = cameraParameters.OffsetDown;
            }
            
            // Both offsets must be positive to apply. For example, OffsetUp 2 with OffsetDown 0,
            // or no input at all (both stay 0), resets the offset instead.
            if (offsetUp > 0 && offsetDown > 0)
            {
                _cameraController.Offset(cameraDirection, offsetUp, offsetDown);
            }
            else
            {
                _cameraController.ResetOffset();
            }
            
        }
    }
}
