/*
 * Maps message names sent from Java to the C# handlers that raise the matching FirebaseMessaging
 * or PlatformManagement events, passing the data string unchanged; for example, "OnRegistered"
 * with a token reaches the OnTokenRegistered subscribers.
 */
using System.Collections.Generic;

namespace ZENRIVAN.NativeServices.Internal
{
    internal static class MessageRouter
    {
        static readonly Dictionary<string, MessageDelegate> Route = new Dictionary<string, MessageDelegate>
        {
            {"OnMessage", FirebaseMessaging.OnMessageReceivedEvent},
            {"OnRegistered", FirebaseMessaging.OnTokenRegisteredEvent},
            {"OnDeleteMessages", FirebaseMessaging.OnMessageDeletedEvent},
            {"OnError", PlatformManagement.OnPlatformErrorEvent},
            {"OnNetworkChanged", PlatformManagement.OnNetworkStateChangedEvent },
            {"OnConfigurationChanged", PlatformManagement.OnConfigurationChangedEvent}
        };

        public static void RouteMessage(string message, string data)
        {
            // IsNullOrEmpty runs first because ContainsKey throws on a null key; unknown names are
            // ignored silently.
            if (string.IsNullOrEmpty(message) || !Route.ContainsKey(message))
            {
                return;
            }

            var messageDelegate = Route[message];
            if (messageDelegate != null) messageDelegate(data);
        }
    }
}
