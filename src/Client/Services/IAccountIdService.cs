/*
 * Account id provider: Get returns the id, Set stores it with a persistence flag, and a list of
 * preferred ids is kept.
 */
using System.Collections.Generic;
using Aftermath.Common.Utils;

namespace Aftermath.Client.Services {
    public interface IAccountIdService : IProvider<string> {
        void Set(string accountId, bool persistent);
        void SetPrefferedAccounts(IEnumerable<string> accountIds);
        IEnumerable<string> GetPrefferedAccounts();
    }
}
