/*
 * Receives messages from the Java side through a JNI proxy and hands each one to MessageRouter.
 */
using UnityEngine;

namespace ZENRIVAN.NativeServices.Internal
{
    public class JavaMessageHandler : AndroidJavaProxy
    {
        /// <summary>
        /// Private, so Register is the only way to create and hand over a proxy.
        /// </summary>
        JavaMessageHandler() : base("com.solvovel.nativeservices.internal.UnityMessageListener")
        {
        }

        public void OnMessage(string message, string data)
        {
            MessageRouter.RouteMessage(message, data);
        }

        public static void Register()
        {
            PlatformManagement.UtilsClass
                .CallStatic("registerUnityMessageListener", new JavaMessageHandler());
        }
    }
}
