/*
 * Holds once the state model's match count for the configured character class reaches reachCount.
 * For example, reachCount 3 passes at 3 or 4 matches but not at 2.
 */
using Aftermath.Client.GamePlay.Hints.Interfaces;

namespace Aftermath.Client.GamePlay.Hints.Conditions.AppearanceConditions
{
    [Condition("CertainNumberPlays", int.MinValue, "")]
    public class CertainNumberPlaysCondition : BaseCondition
    {
        private readonly int _reachCount;
        private readonly string _characterClass;

        public CertainNumberPlaysCondition(int reachCount, string characterClass)
        {
            _reachCount = reachCount;
            _characterClass = characterClass;
        }
        
        protected override bool CheckOnCompleted(IHintContext context)
        {
            bool result = context.AppearanceHintsStateModel.GetMatchPlayed(_characterClass) >= _reachCount;
            return result;
        }
    }
}
