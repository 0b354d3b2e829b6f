/*
 * Performs a blocking HTTP GET with UnityWebRequest and returns the response body, or null after
 * logging an error.
 */
using UnityEngine;
using UnityEngine.Networking;

namespace Aftermath.Client.Core.Utilities
{
    public sealed class HttpUtility
    {
        public static byte[] GetData(string address)
        {
            using (UnityWebRequest webRequest = UnityWebRequest.Get(address))
            {
                webRequest.SendWebRequest();
                // Spins until the request completes, blocking the calling thread for the whole
                // download.
                while (!webRequest.isDone) {}

                // Network and HTTP errors are logged and return null, so callers must check for
                // null.
                if (webRequest.isNetworkError || webRequest.isHttpError)
                {
                    UnityEngine.Debug.LogError(webRequest.error);
                    return null;
                }

                return webRequest.downloadHandler.data;
            }
        }
    }
}
