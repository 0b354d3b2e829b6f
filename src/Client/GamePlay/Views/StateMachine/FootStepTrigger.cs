/*
 * Turns two animator float parameters into walk and run start and finish events while this
 * animator state is active. OnStateEnter and OnStateUpdate re-check both floats on every call. The
 * _isWalking and _isRunning flags make each event fire only when the mode actually changes.
 * Switching modes finishes the old mode before starting the new one, and leaving the state
 * finishes whichever mode is on.
 */
using Aftermath.Client.Core.Utilities;
using System;
using UnityEngine;

namespace Aftermath.Client.GamePlay.Views.StateMachine
{
    public sealed class FootStepTrigger : StateMachineBehaviour
    {
        public event Action OnWalkStarted;

        public event Action OnWalkFinished;

        public event Action OnRunStarted;

        public event Action OnRunFinished;

        [SerializeField]
        private string _verticalMovementParam = "Vertical";

        [SerializeField]
        private float _verticalRunTreshold = 0.3f;

        [SerializeField]
        private string _horizontalMovementParam = "Horizontal";

        [SerializeField]
        private float _horizontalRunTreshold = 0.3f;

        /// <summary>
        /// At most one of the two flags is true at a time, because each Start method clears the
        /// other mode first.
        /// </summary>
        private bool _isRunning;

        private bool _isWalking;

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            // Enter and update use the same decision, so a state entered at run speed starts in
            // run mode right away.
            if (IsShooldRun(animator))
            {
                StartRun();
            }
            else
            {
                StartWalk();
            }
        }

        public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            if (IsShooldRun(animator))
            {
                StartRun();
            }
            else
            {
                StartWalk();
            }
        }

        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            StopRun();
            StopWalk();
        }

        private void StartWalk()
        {
            // Runs first so that OnRunFinished fires before OnWalkStarted when slowing from a run
            // to a walk.
            StopRun();

            if (!_isWalking)
            {
                OnWalkStarted.SafeInvoke();

                _isWalking = true;
            }
        }

        private void StartRun()
        {
            StopWalk();

            if (!_isRunning)
            {
                OnRunStarted.SafeInvoke();

                _isRunning = true;
            }
        }

        private void StopRun()
        {
            if (_isRunning)
            {
                OnRunFinished.SafeInvoke();

                _isRunning = false;
            }
        }

        private void StopWalk()
        {
            if (_isWalking)
            {
                OnWalkFinished.SafeInvoke();

                _isWalking = false;
            }
        }

        /// <summary>
        /// Runs if either parameter reaches its threshold. The comparison is signed: with both
        /// thresholds at 0.3, a vertical value of 0.5 runs, while vertical -0.8 with horizontal 0
        /// walks.
        /// </summary>
        private bool IsShooldRun(Animator animator)
        {
            var vertical = animator.GetFloat(_verticalMovementParam);
            var horizontal = animator.GetFloat(_horizontalMovementParam);

            return (vertical >= _verticalRunTreshold) || (horizontal >= _horizontalRunTreshold);
        }
    }
}
