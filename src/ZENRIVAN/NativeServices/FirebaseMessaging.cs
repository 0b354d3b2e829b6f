/*
 * Exposes Firebase Cloud Messaging to C#. The read-only properties and topic calls go straight to
 * Java classes over JNI on the caller's thread. The three events are raised from the internal
 * Event methods, which MessageRouter invokes for messages arriving from Java. Each property read
 * loads its Java class anew, so no value is cached.
 */
using ZENRIVAN.NativeServices.Internal;
using UnityEngine;

namespace ZENRIVAN.NativeServices
{
    public static class FirebaseMessaging
    {
        /// <summary>
        /// Raised with the registration token when MessageRouter receives "OnRegistered".
        /// </summary>
        public static event System.Action<string> OnTokenRegistered;

        public static event System.Action<string> OnMessageReceived;

        public static event System.Action OnMessageDeleted;

        public static string DeviceToken
        {
            get
            {
                using (var instanceIDService = PlatformManagement.LoadJavaClass("com.solvovel.nativeservices.InstanceIDService"))
                {
                    return instanceIDService.CallStatic<string>("getToken");
                }
            }
        }

        public static string SenderId
        {
            get
            {
                using (var instanceIDService = PlatformManagement.LoadJavaClass("com.solvovel.nativeservices.InstanceIDService"))
                {
                    return instanceIDService.CallStatic<string>("getSenderId");
                }
            }
        }

        /// <summary>
        /// Generate a user id if not exist. 
        /// The user id is a id of installation, not account.
        /// </summary>
        public static string UserId
        {
            get
            {
                // Reads the Firebase instance id, a value fetched separately from the messaging
                // token that DeviceToken returns.
                using (var idService = PlatformManagement.LoadJavaClass("com.google.firebase.iid.FirebaseInstanceId"))
                {
                    return idService.CallStatic<AndroidJavaObject>("getInstance").Call<string>("getId");
                }
            }
        }

        public static void SubscribeToTopic(string topic)
        {
            using (var messagingJavaClass = PlatformManagement.LoadJavaClass("com.google.firebase.messaging.FirebaseMessaging"))
            using (var messaging = messagingJavaClass.CallStatic<AndroidJavaObject>("getInstance"))
            {
                // When getInstance returns null, the subscription is skipped without any error
                // event.
                if(messaging != null) messaging.Call("subscribeToTopic", topic);
            }
        }

        public static void UnsubscribeFromTopic(string topic)
        {
            using (var messagingJavaClass = PlatformManagement.LoadJavaClass("com.google.firebase.messaging.FirebaseMessaging"))
            using (var messaging = messagingJavaClass.CallStatic<AndroidJavaObject>("getInstance"))
            {
                if (messaging != null) messaging.Call("unsubscribeFromTopic", topic);
            }
        }

        internal static void OnTokenRegisteredEvent(string token)
        {
            // With no subscribers the event field is null, so the check turns the call into a
            // no-op; handlers run synchronously on the thread that delivered the message.
            if (OnTokenRegistered != null) OnTokenRegistered(token);
        }

        internal static void OnMessageReceivedEvent(string message)
        {
            if (OnMessageReceived != null) OnMessageReceived(message);
        }

        internal static void OnMessageDeletedEvent(string data)
        {
            // The event carries no payload, so data is not passed on.
            if (OnMessageDeleted != null) OnMessageDeleted();
        }
    }
}
