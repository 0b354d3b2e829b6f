/*
 * Turns unread-count callbacks that arrive as strings into one integer event. The unread-messages
 * callback and the in-app-notification callback feed the same path, so subscribers cannot tell
 * them apart.
 */
using System;
using Aftermath.Client.Core.Utilities;
using UnityEngine;

namespace Aftermath.Client.Services.Helpshift
{
    public sealed class HelpshiftCallbacks : MonoBehaviour, IHelpshiftCallbacks
    {
        public event Action<int> ReceivedUnreadMessages;

        public void didReceiveUnreadMessagesCount(string count)
        {
            OnMessagesReceived(count);
        }

        public void didReceiveInAppNotificationCount(string count)
        {
            OnMessagesReceived(count);
        }

        void OnMessagesReceived(string count)
        {
            try
            {
                // A count such as "3" becomes 3 and is passed on. A non-numeric string raises
                // FormatException, which is caught, so no event is raised for it.
                var convertedCount = Convert.ToInt32(count);
                ReceivedUnreadMessages.SafeInvoke(convertedCount);
            }
            catch (FormatException)
            {
            }
        }
    }
}
