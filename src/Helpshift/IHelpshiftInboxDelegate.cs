/*
 * Inbox callbacks: a new message arrives as an object, while image downloads, deletion and the
 * seen and read marks identify the message by a string id.
 */
namespace Helpshift {
    public interface IHelpshiftInboxDelegate
    {
        void InboxMessageAdded(HelpshiftInboxMessage message);
        void IconImageDownloaded(string messageIdentifier);
        void CoverImageDownloaded(string messageIdentifier);
        void InboxMessageDeleted(string messageIdentifier);
        void InboxMessageMarkedAsSeen(string messageIdentifier);
        void InboxMessageMarkedAsRead(string messageIdentifier);
    }
}
