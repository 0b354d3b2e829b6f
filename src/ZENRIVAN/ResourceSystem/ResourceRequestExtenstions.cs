/*
 * Adapts ResourceRequest for Unity coroutines and error display: Wait yields until IsFinished is
 * true, and GetErrorMessage returns Error as text, or empty when there is none.
 */
using ZENRIVAN.ResourceSystem.Infrastructure;
using UnityEngine;

namespace ZENRIVAN.ResourceSystem
{
    public static class ResourceRequestExtenstions
    {
        public static CustomYieldInstruction Wait(this ResourceRequest resourceRequest)
        {
            return new WaitUntil(() => resourceRequest.IsFinished);
        }

        public static string GetErrorMessage(this ResourceRequest resourceRequest)
        {
            return resourceRequest.Error != null ? resourceRequest.Error.ToString() : string.Empty;
        }
    }
}
