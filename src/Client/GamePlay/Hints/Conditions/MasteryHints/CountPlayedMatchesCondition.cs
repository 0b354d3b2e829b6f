/*
 * Matches while the appearance state's TotalCountMatched lies between minCount and maxCount
 * inclusive. For example, min 1 and max 5 stop matching at the sixth match. The defaults accept
 * every value.
 */
using Aftermath.Client.GamePlay.Hints.Interfaces;

namespace Aftermath.Client.GamePlay.Hints.Conditions.MasteryHints
{
    [Condition(COUNT_MATCHES, int.MinValue, int.MaxValue)]
    public class CountPlayedMatchesCondition : BaseCondition
    {
        private const string COUNT_MATCHES = "PlayedMatch";

        private readonly int _minCount;
        private readonly int _maxCount;

        public CountPlayedMatchesCondition(int minCount, int maxCount)
        {
            _minCount = minCount;
            _maxCount = maxCount;
        }

        protected override bool CheckOnCompleted(IHintContext context)
        {
            var countMatched = context.AppearanceHintsStateModel.TotalCountMatched;
            return countMatched >= _minCount && countMatched <= _maxCount;
        }
    }
}
