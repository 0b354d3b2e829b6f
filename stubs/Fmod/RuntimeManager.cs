// Stand-in for FMOD's Unity integration FMODUnity.RuntimeManager. There is no sound device: it
// hands out event instances and buses of the FMOD stand-in, keeps which object each instance
// follows and where the listeners are, and plays nothing.
using System.Collections.Generic;
using FMOD.Studio;
using UnityEngine;

namespace FMODUnity
{
    public static class RuntimeManager
    {
        public const int MaxListeners = 8;

        private static readonly Dictionary<int, Transform> Attached = new Dictionary<int, Transform>();

        public static readonly bool[] HasListener = new bool[MaxListeners];

        private static readonly Vector3[] ListenerPositions = new Vector3[MaxListeners];

        /// <summary>
        /// A new, stopped instance of the event. Every "event:/..." path exists, since no banks are
        /// loaded; anything else throws EventNotFoundException.
        /// </summary>
        public static EventInstance CreateInstance(string path)
        {
            EventInstance instance;
            new EventDescription(path).createInstance(out instance);
            if (!instance.isValid())
            {
                throw new EventNotFoundException(path);
            }
            return instance;
        }

        /// <summary>
        /// The description of an "event:/..." path, which lists its live instances.
        /// </summary>
        public static EventDescription GetEventDescription(string path)
        {
            var description = new EventDescription(path);
            if (!description.isValid())
            {
                throw new EventNotFoundException(path);
            }
            return description;
        }

        /// <summary>
        /// Starts a new instance at the position and releases it at once, as a fire-and-forget
        /// sound.
        /// </summary>
        public static void PlayOneShot(string path, Vector3 position = new Vector3())
        {
            var instance = CreateInstance(path);
            Set3DPosition(instance, position);
            instance.start();
            instance.release();
        }

        public static Bus GetBus(string path)
        {
            var bus = new Bus(path);
            if (!bus.isValid())
            {
                throw new BusNotFoundException(path);
            }
            return bus;
        }

        /// <summary>
        /// The instance follows the transform: its 3D position is the transform's (see
        /// GetAttachedTransform).
        /// </summary>
        public static void AttachInstanceToGameObject(EventInstance instance, Transform transform, Rigidbody rigidBody = null)
        {
            if (!instance.isValid() || transform == null)
            {
                return;
            }
            lock (Attached)
            {
                Attached[instance.Handle] = transform;
            }
            Set3DPosition(instance, transform.position);
        }

        public static void DetachInstanceFromGameObject(EventInstance instance)
        {
            lock (Attached)
            {
                Attached.Remove(instance.Handle);
            }
        }

        public static Transform GetAttachedTransform(EventInstance instance)
        {
            lock (Attached)
            {
                Transform transform;
                return instance.isValid() && Attached.TryGetValue(instance.Handle, out transform) ? transform : null;
            }
        }

        public static void SetListenerLocation(int listenerIndex, GameObject gameObject, Rigidbody rigidBody = null)
        {
            ListenerPositions[listenerIndex] = gameObject.transform.position;
        }

        public static void SetListenerLocation(int listenerIndex, GameObject gameObject, Rigidbody2D rigidBody2D)
        {
            ListenerPositions[listenerIndex] = gameObject.transform.position;
        }

        public static Vector3 GetListenerLocation(int listenerIndex)
        {
            return ListenerPositions[listenerIndex];
        }

        private static void Set3DPosition(EventInstance instance, Vector3 position)
        {
            var state = instance.State;
            if (state == null)
            {
                return;
            }
            lock (StudioSystem.Sync)
            {
                state.PositionX = position.x;
                state.PositionY = position.y;
                state.PositionZ = position.z;
            }
        }
    }
}
