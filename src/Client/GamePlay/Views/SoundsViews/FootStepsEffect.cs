/*
 * Footstep sounds through FMOD Studio: InitStepEffects creates one walk and one run event instance
 * from event paths. The play methods start an instance and attach it to this transform so it
 * follows the character. The stop methods halt it with the inspector's stop mode but keep it for
 * reuse. Instances are released only on re-init or destroy.
 */
using FMOD.Studio;

using FMODUnity;

using UnityEngine;

namespace Aftermath.Client.GamePlay.Views.SoundsViews
{
    public sealed class FootStepsEffect : MonoBehaviour
    {
        [SerializeField]
        private STOP_MODE _stopMode;

        private EventInstance _walkEvent;
        private EventInstance _runEvent;

        /// <summary>
        /// The old instances are stopped and released before new ones are created, so calling this
        /// again does not leave earlier instances behind; on the first call the default handles are
        /// not valid, so nothing is stopped.
        /// </summary>
        public void InitStepEffects(string walkEvent, string runEvent)
        {
            StopImmediate(_walkEvent);
            StopImmediate(_runEvent);

            _walkEvent = RuntimeManager.CreateInstance(walkEvent);
            _runEvent = RuntimeManager.CreateInstance(runEvent);
        }

        /// <summary>
        /// Stops without fade and releases the instance; invalid handles are skipped.
        /// </summary>
        private void StopImmediate(EventInstance ev)
        {
            if (ev.isValid())
            {
                ev.stop(STOP_MODE.IMMEDIATE);
                ev.release();
            }
        }

        public void PlayWalk()
        {
            _walkEvent.start();

            BindEventInstance(_walkEvent, transform);
        }

        public void PlayRun()
        {
            _runEvent.start();

            BindEventInstance(_runEvent, transform);
        }

        public void StopWalk()
        {
            _walkEvent.stop(_stopMode);
        }

        public void StopRun()
        {
            _runEvent.stop(_stopMode);
        }

        /// <summary>
        /// Detaching before attaching keeps repeated Play calls from attaching the same instance
        /// more than once; null means no rigidbody is used for velocity.
        /// </summary>
        private static void BindEventInstance(EventInstance eventInstance, Transform transform)
        {
            RuntimeManager.DetachInstanceFromGameObject(eventInstance);
            RuntimeManager.AttachInstanceToGameObject(eventInstance, transform, null);
        }

        private void OnDestroy()
        {
            StopImmediate(_runEvent);
            StopImmediate(_walkEvent);
        }
    }
}
