/*
 * Keeps the current account id in memory and, optionally, in local storage. It also stores a
 * space-separated list of preferred account ids.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Aftermath.Client.Services.LocalStorage;
using Aftermath.Common.Utils;

namespace Aftermath.Client.Services
{
  public sealed class AccountIdService : IAccountIdService, IProvider<string>
  {
    private const string LocalStorageAccountId = "accountId";
    private const string PrefferedAccountIds = "prefferedIds";

    private readonly IStorageService _storage;

    private string _accountId;

    public AccountIdService(IStorageService storage)
    {
      _storage = storage;
    }

    string IProvider<string>.Get()
    {
      if (_accountId == null)
      {
        _accountId = _storage.GetString(LocalStorageAccountId);
      }

      // A missing stored id becomes an empty string and is cached, so later calls skip storage.
      if (_accountId == null)
      {
        _accountId = string.Empty;
      }

      return _accountId;
    }

    void IAccountIdService.Set(string accountId, bool persistent)
    {
      _accountId = accountId;

      // A non-persistent id lives only in the cache field of this instance.
      if (!persistent)
      {
        return;
      }

      _storage.SetString(LocalStorageAccountId, _accountId);
      _storage.Flush();
    }

    public void SetPrefferedAccounts(IEnumerable<string> accountIds)
    {
      var builder = new StringBuilder();
      foreach (var accountId in accountIds)
      {
        builder.Append(accountId).Append(" ");
      }

      if (builder.Length > 0)
      {
        // Drops the trailing space: for ids a and b the stored value is "a b", and an empty
        // sequence stores an empty string.
        builder.Remove(builder.Length - 1, 1);
      }

      _storage.SetString(PrefferedAccountIds, builder.ToString());
    }

    public IEnumerable<string> GetPrefferedAccounts()
    {
      var accounts = _storage.GetString(PrefferedAccountIds, string.Empty);

      if (string.IsNullOrEmpty(accounts))
      {
        // An empty stored value yields null rather than an empty sequence.
        return null;
      }

      return accounts.Split(' ');
    }
  }
}
