// Stand-in for the Helpshift SDK's Helpshift.HelpshiftSdk. There is no support service here: it
// keeps what it is asked (installed, conversations opened with their metadata, count requests).
using System.Collections.Generic;

namespace Helpshift
{
    public class HelpshiftSdk
    {
        private static HelpshiftSdk s_instance;

        private readonly List<Dictionary<string, object>> _conversations = new List<Dictionary<string, object>>();

        public static HelpshiftSdk getInstance()
        {
            return s_instance ?? (s_instance = new HelpshiftSdk());
        }

        public bool IsInstalled { get; private set; }

        public int UnreadCountRequests { get; private set; }

        public IList<Dictionary<string, object>> Conversations
        {
            get { return _conversations.AsReadOnly(); }
        }

        public void install()
        {
            IsInstalled = true;
        }

        /// <summary>
        /// Records the conversation request with its configuration (metadata under
        /// "hs-custom-metadata").
        /// </summary>
        public void showConversation(Dictionary<string, object> configMap)
        {
            _conversations.Add(new Dictionary<string, object>(configMap ?? new Dictionary<string, object>()));
        }

        /// <summary>
        /// Records the request; with no support service, no count ever comes back.
        /// </summary>
        public void requestUnreadMessagesCount(bool isAsync)
        {
            UnreadCountRequests++;
        }
    }
}
