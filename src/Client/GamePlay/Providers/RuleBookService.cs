/*
 * Holds the current rule table set. Get returns whatever Set last stored, or the default value
 * before any Set. GameStateDataReciver attaches it to each received state.
 */
using Aftermath.Common.RuleBook;
using Aftermath.Common.Utils;

namespace Aftermath.Client.GamePlay.Providers
{
    public sealed class RuleBookService : IRuleBookService
    {
        private TableSet _rules;
        public TableSet Get()
        {
            return _rules;
        }

        public void Set(TableSet rules)
        {
            _rules = rules;
        }
    }
}
