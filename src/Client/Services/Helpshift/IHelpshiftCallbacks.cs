/*
 * Raises the unread Helpshift message count as an int.
 */
using System;

namespace Aftermath.Client.Services.Helpshift {
    public interface IHelpshiftCallbacks {
        event Action<int> ReceivedUnreadMessages;
    }
}
