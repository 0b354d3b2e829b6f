/*
 * Records player input once per prediction tick into a fixed ring of reusable Sample objects,
 * indexed by tick modulo the history size. MarkSample reads the shared InputData, turns stick
 * directions into camera-relative angles and magnitude levels, and consumes the button state.
 * GetSample and ReplaceInput give access to a stored tick, for example for InputPacker.
 */
using Aftermath.Client.GamePlay.Views;
using Aftermath.Client.Models;
using Aftermath.Common.Extensions;
using Aftermath.Common.Input;
using UnityEngine;

namespace Aftermath.Client.GamePlay.Inputs
{
    public sealed class InputSampler : IInputSampler
    {
        private readonly InputData _inputData;
        private readonly Sample[] _history;
        private readonly CameraController _cameraController;
        private readonly int _historySize;

        private const float RunTreshold = 0.25f;
        private const float WalkTreshold = 0.1f;
        private const float FireThresholdSqr = 0;

        public InputSampler(InputData inputData, CameraController cameraController, int historySize)
        {
            _historySize = historySize;
            _inputData = inputData;
            _cameraController = cameraController;
            _history = new Sample[_historySize];
            for (var i = 0; i < _historySize; i++)
            {
                _history[i] = new Sample();
            }
        }

        void IInputSampler.MarkSample(int visibleServerTick, int predictionTick)
        {
            var sampleIndex = predictionTick % _historySize;
            var sample = _history[sampleIndex];
            // A tick is sampled only once; later calls for the same prediction tick keep the input
            // first recorded.
            if (sample.PlayerSimulationTick == predictionTick)
            {
                return;
            }

            sample.PlayerSimulationTick = (uint) predictionTick;
            sample.WorldTick = (uint) visibleServerTick;

            // The stick vector is rotated into world space by the camera yaw before its angle is
            // taken. The angle passes through AngleToInt and IntToAngle, so the stored value is
            // the one rebuilt from its integer form.
            var adjustedMoveDirection = RotateDirectionWithCamera(_inputData.MoveDirection);
            var moveAngle = adjustedMoveDirection.GetRotationAngle();
            sample.MovementAngle = Sample.IntToAngle(Sample.AngleToInt(moveAngle));
            var moveDirSqr = adjustedMoveDirection.sqrMagnitude;
            // Squared lengths are compared with squared thresholds: above 0.0625 is Run, above
            // 0.01 is Walk, otherwise Stop; a stick at length 0.2 gives 0.04 and walks. Rotation
            // keeps the length, so camera yaw never changes the level.
            if (moveDirSqr > RunTreshold * RunTreshold)
            {
                sample.MovementMagnitude = MovementMagnitude.Run;
            }
            else if (moveDirSqr > WalkTreshold * WalkTreshold)
            {
                sample.MovementMagnitude = MovementMagnitude.Walk;
            }
            else
            {
                sample.MovementMagnitude = MovementMagnitude.Stop;
            }

            var adjustedAimDirection = RotateDirectionWithCamera(_inputData.RotateDirection);
            var aimDirSqr = adjustedAimDirection.sqrMagnitude;
            // With a zero threshold any non-zero aim vector turns aiming on; only an exactly zero
            // vector gives Off with angle 0.
            if (aimDirSqr > FireThresholdSqr)
            {
                sample.AimMagnitude = AimMagnitude.On;
                var aimAngle = adjustedAimDirection.GetRotationAngle();
                sample.AimAngle = Sample.IntToAngle(Sample.AngleToInt(aimAngle));
            }
            else
            {
                sample.AimMagnitude = AimMagnitude.Off;
                sample.AimAngle = 0;
            }

            if (aimDirSqr <= FireThresholdSqr)
            {
                sample.AimMagnitudeCompressed = 0;
            }
            else
            {
                sample.AimMagnitudeCompressed = adjustedAimDirection.magnitude;
            }

            // Buttons are copied and then cleared in InputData, so a press lands in one sample
            // only; GrenadeIsCanceled is copied without being reset.
            sample.Buttons = _inputData.Buttons;
            sample.GrenadeIsCanceled = _inputData.IsGrenadeCanceled;
            _inputData.Buttons = 0;
        }

        /// <summary>
        /// Returns the stored object itself, which may still hold an older tick once the ring
        /// wraps; a negative tick gives a negative index and throws.
        /// </summary>
        public Sample GetSample(int tickNumber)
        {
            return _history[tickNumber % _historySize];
        }

        /// <summary>
        /// Overwrites the slot's fields in place, so references already handed out by GetSample see
        /// the new values; AimMagnitudeCompressed and GrenadeIsCanceled are not copied.
        /// </summary>
        public void ReplaceInput(Sample input, int tickNumber)
        {
            var currentInput = GetSample(tickNumber);
            currentInput.AimMagnitude = input.AimMagnitude;
            currentInput.AimAngle = input.AimAngle;
            currentInput.MovementMagnitude = input.MovementMagnitude;
            currentInput.MovementAngle = input.MovementAngle;
            currentInput.Buttons = input.Buttons;
            currentInput.PlayerSimulationTick = input.PlayerSimulationTick;
            currentInput.WorldTick = input.WorldTick;
        }

        /// <summary>
        /// Puts fresh Sample objects in every slot rather than resetting them, so samples returned
        /// earlier keep their old data.
        /// </summary>
        void IInputSampler.Clear()
        {
            for (var i = 0; i < _historySize; i++)
            {
                _history[i] = new Sample();
            }
        }

        /// <summary>
        /// Standard 2D rotation by minus the camera's y rotation: with yaw 90, cos is 0 and sin is
        /// -1, so input (0, 1) becomes (1, 0).
        /// </summary>
        private Volatile.Vector2 RotateDirectionWithCamera(Vector2 direction)
        {
            var angle = -_cameraController.CameraRotation.y * Mathf.Deg2Rad;
            var cosA = Mathf.Cos(angle);
            var sinA = Mathf.Sin(angle);

            var x1 = direction.x * cosA - direction.y * sinA;
            var y1 = direction.x * sinA + direction.y * cosA;

            return new Volatile.Vector2(x1, y1);
        }
    }
}
