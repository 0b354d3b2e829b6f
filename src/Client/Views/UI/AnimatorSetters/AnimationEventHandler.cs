/*
 * Invokes the UnityEvent configured in the inspector whenever DoAction is called, for example by
 * an AnimationEventReceiver whose id matches.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

namespace Aftermath.Client.Views.UI.AnimatorSetters
{
    [DisallowMultipleComponent]
    public sealed class AnimationEventHandler : MonoBehaviour
    {
        public UnityEvent Action;

        public void DoAction()
        {
            if (Action != null)
            {
                Action.Invoke();
            }
        }
    }
}
