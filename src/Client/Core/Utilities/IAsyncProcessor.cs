/*
 * Mirrors MonoBehaviour's coroutine methods, so code can start and stop Unity coroutines through
 * an interface.
 */
using System.Collections;
using UnityEngine;

namespace Aftermath.Client.Core.Utilities
{
    public interface IAsyncProcessor
    {
        Coroutine StartCoroutine(IEnumerator routine);

        void StopCoroutine(IEnumerator routine);
    
        void StopCoroutine(Coroutine routine);

        void StopAllCoroutines();
    }
}
