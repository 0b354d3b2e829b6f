/*
 * Starts and stops coroutines on this MonoBehaviour for callers that are not components
 * themselves. Every operation is guarded on the GameObject being active in the hierarchy, because
 * Unity cannot run coroutines on inactive objects.
 */
using System.Collections;
using UnityEngine;

namespace Aftermath.Client.Core.Utilities
{
    public class AsyncProcessor : MonoBehaviour, IAsyncProcessor
    {
        /// <summary>
        /// Inside these explicit interface members, the unqualified calls resolve to
        /// MonoBehaviour's own methods, not back to the interface.
        /// </summary>
        Coroutine IAsyncProcessor.StartCoroutine(IEnumerator routine)
        {
            if (gameObject.activeInHierarchy)
            {
                return StartCoroutine(routine);
            }

            // Callers get null when the object is inactive, and the routine never runs.
            return null;
        }

        void IAsyncProcessor.StopCoroutine(IEnumerator routine)
        {
            // While the object is inactive, stop requests are ignored.
            if (gameObject.activeInHierarchy)
            {
                StopCoroutine(routine);
            }
        }

        void IAsyncProcessor.StopCoroutine(Coroutine routine)
        {
            if (gameObject.activeInHierarchy)
            {
                StopCoroutine(routine);
            }
        }
        
        void IAsyncProcessor.StopAllCoroutines()
        {
            if (gameObject.activeInHierarchy)
            {
                StopAllCoroutines();
            }
        }
    }
}
