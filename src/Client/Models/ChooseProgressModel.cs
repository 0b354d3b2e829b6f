/*
 * Holds account entries from an ambiguous auth response and an array of account id strings.
 */
using System;
namespace Aftermath.Client.Models
{
    public class ChooseProgressModel
    {
        public AuthAccountResponse.Types.Ambiguous.Types.AccountAuth[] Accounts;
        public String[] AccountsId;
    }
}
