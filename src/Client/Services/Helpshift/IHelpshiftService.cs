/*
 * Adds opening a conversation and requesting an unread-count update to the inherited event.
 */
namespace Aftermath.Client.Services.Helpshift {
    public interface IHelpshiftService : IHelpshiftCallbacks {
        void ShowConversation();
        void UpdateUnreadMessages();
    }
}
