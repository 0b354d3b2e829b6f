/*
 * Called with a message id when that message's inbox push notification is clicked.
 */
namespace Helpshift {
    public interface IHelpshiftInboxPushNotificationDelegate {
        void OnInboxMessagePushNotificationClicked(string messageIdentifier);
    }
}
