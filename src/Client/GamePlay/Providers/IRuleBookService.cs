/*
 * Stores the rule book table set and provides it back.
 */
using Aftermath.Common.RuleBook;
using Aftermath.Common.Utils;

namespace Aftermath.Client.GamePlay.Providers
{
    public interface IRuleBookService : IProvider<TableSet>
    {
        void Set(TableSet rules);
    }
}
