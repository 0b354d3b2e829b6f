/*
 * Turns a call to AnimationEnd into the OnAnimationEnd event that HealingPoolView subscribes to.
 */
using System;
using Aftermath.Client.Core.Utilities;
using UnityEngine;

namespace Aftermath.Client.GamePlay.Views.HealingPool
{
    public sealed class AnimationEndNotifier : MonoBehaviour
    {
        public event Action OnAnimationEnd;

        public void AnimationEnd()
        {
            OnAnimationEnd.SafeInvoke();
        }
    }
}
