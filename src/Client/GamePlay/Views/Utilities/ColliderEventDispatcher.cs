/*
 * Republishes Unity's trigger enter, exit and stay messages for this GameObject as C# events.
 * Other components can then react to its trigger contacts without sitting on the same object. Each
 * handler passes the other collider through unchanged.
 */
using Aftermath.Client.Core.Utilities;
using System;
using UnityEngine;

namespace Aftermath.Client.GamePlay.Views.Utilities
{
    public class ColliderEventDispatcher : MonoBehaviour
    {
        public event Action<Collider> OnTriggerEnterEvent;

        public event Action<Collider> OnTriggerExitEvent;

        public event Action<Collider> OnTriggerStayEvent;

        private void OnTriggerEnter(Collider other)
        {
            OnTriggerEnterEvent.SafeInvoke(other);
        }

        private void OnTriggerExit(Collider other)
        {
            OnTriggerExitEvent.SafeInvoke(other);
        }

        private void OnTriggerStay(Collider other)
        {
            OnTriggerStayEvent.SafeInvoke(other);
        }
    }
}
