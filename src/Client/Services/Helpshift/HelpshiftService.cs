/*
 * Wraps the Helpshift SDK singleton. The constructor installs the SDK and subscribes to an
 * IHelpshiftCallbacks source, re-raising that source's unread counts as this object's own
 * ReceivedUnreadMessages event. ShowConversation opens the support conversation with the player ID
 * attached. UpdateUnreadMessages only sends a request to the SDK and returns nothing itself.
 */
using System;
using System.Collections.Generic;
using Aftermath.Client.Core.Utilities;

namespace Aftermath.Client.Services.Helpshift
{
    public sealed class HelpshiftService : IHelpshiftService, IHelpshiftCallbacks
    {
        public event Action<int> ReceivedUnreadMessages;

        private readonly IAccountIdService _accountIdService;

        public HelpshiftService(IHelpshiftCallbacks callbacks, IAccountIdService accountIdService)
        {
            callbacks.ReceivedUnreadMessages += OnReceivedUnreadMessages;

            _accountIdService = accountIdService;
            var helpshiftInstance = global::Helpshift.HelpshiftSdk.getInstance();
            helpshiftInstance.install();
        }

        void IHelpshiftService.ShowConversation()
        {
            // Any exception raised while building the metadata or opening the conversation is
            // swallowed, so callers never see a failure from this method.
            try
            {
                var metadata = new Dictionary<string, object>();
                // The player ID is nested inside the "hs-custom-metadata" entry of the options
                // dictionary that is passed to showConversation.
                metadata.Add("PlayerID", _accountIdService.Get());

                var withTags = new Dictionary<string, object>
                {
                    { "hs-custom-metadata", metadata }
                };

                var helpshiftInstance = global::Helpshift.HelpshiftSdk.getInstance();
                helpshiftInstance.showConversation(withTags);
            }
            catch (Exception)
            {
            }
        }

        void IHelpshiftService.UpdateUnreadMessages()
        {
            var helpshiftInstance = global::Helpshift.HelpshiftSdk.getInstance();
            helpshiftInstance.requestUnreadMessagesCount(true);
        }

        private void OnReceivedUnreadMessages(int count)
        {
            ReceivedUnreadMessages.SafeInvoke(count);
        }
    }
}
