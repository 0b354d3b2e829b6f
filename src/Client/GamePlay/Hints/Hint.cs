/*
 * Represents one configured hint. Three condition trees decide when it appears, when it goes away
 * and when the player has mastered it, and it also carries its id and the place it is shown. Each
 * query method evaluates its tree against the supplied context on every call, so results follow
 * the context and nothing is cached.
 */
using Aftermath.Client.GamePlay.Hints.Interfaces;

namespace Aftermath.Client.GamePlay.Hints
{
    public class Hint : IHint
    {
        private readonly IConditionsGroup _appearanceConditions;
        private readonly IConditionsGroup _desappearanceConditions;
        private readonly IConditionsGroup _masteryConditions;
        private readonly HintPlace _hintPlace;
        private readonly string _id;
        
        public Hint(IConditionsGroup appearanceConditions, IConditionsGroup disappearanceConditions, IConditionsGroup masteryConditions, HintPlace hintPlace, string id)
        {
            _appearanceConditions = appearanceConditions;
            _desappearanceConditions = disappearanceConditions;
            _masteryConditions = masteryConditions;
            _hintPlace = hintPlace;
            _id = id;
        }
        
        IConditionsGroup IHint.AppearanceConditions => _appearanceConditions;
        IConditionsGroup IHint.DesappearanceConditions => _desappearanceConditions;
        IConditionsGroup IHint.MasteryConditions => _masteryConditions;
        HintPlace IHint.HintPlace => _hintPlace;
        string IHint.Id => _id;

        /// <summary>
        /// Each call passes straight to the root group's IsCompleted, so an AND root with empty
        /// lists always allows showing and an OR root with empty lists never does.
        /// </summary>
        bool IHint.CanShow(IHintContext context) => _appearanceConditions.IsCompleted(context);
        bool IHint.CanHide(IHintContext context) => _desappearanceConditions.IsCompleted(context);
        bool IHint.MasteryReached(IHintContext context) => _masteryConditions.IsCompleted(context);
    }
}
