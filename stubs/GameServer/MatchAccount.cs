// Stand-in game server: the one human account the match is set up for (the meta server names it);
// the local match setup reads it as the local player's account.
using System.Collections.Generic;
using Aftermath.Client.Services;

namespace GameServerStandIn
{
    public sealed class MatchAccount : IAccountIdService
    {
        private string _accountId;
        private List<string> _preferred = new List<string>();

        public MatchAccount(string accountId)
        {
            _accountId = accountId;
        }

        public string Get()
        {
            return _accountId;
        }

        public void Set(string accountId, bool persistent)
        {
            _accountId = accountId;
        }

        public void SetPrefferedAccounts(IEnumerable<string> accountIds)
        {
            _preferred = new List<string>(accountIds);
        }

        public IEnumerable<string> GetPrefferedAccounts()
        {
            return _preferred;
        }
    }
}
