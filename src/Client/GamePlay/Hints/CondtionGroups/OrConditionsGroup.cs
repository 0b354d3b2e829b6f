/*
 * Combines conditions and nested groups with logical OR, the counterpart of AndConditionsGroup in
 * the same condition tree; both lists are kept by reference from the caller.
 */
using System.Collections.Generic;
using Aftermath.Client.GamePlay.Hints.Interfaces;

namespace Aftermath.Client.GamePlay.Hints.CondtionGroups
{
    public class OrConditionsGroup : IConditionsGroup
    {
        private readonly List<IConditionsGroup> _childGroups;
        private readonly List<ICondition> _conditions;

        public OrConditionsGroup(List<IConditionsGroup> childGroups, List<ICondition> conditions)
        {
            _childGroups = childGroups;
            _conditions = conditions;
        }
        List<IConditionsGroup> IConditionsGroup.ChildGroups => _childGroups;
        List<ICondition> IConditionsGroup.Conditions => _conditions;
        bool ICondition.IsRevert { get; set; }

        /// <summary>
        /// Returns true at the first completed condition or child group, conditions before groups,
        /// so later checks are skipped; with both lists empty nothing can match and the result is
        /// false.
        /// </summary>
        bool ICondition.IsCompleted(IHintContext context)
        {
            for (var i = 0; i < _conditions.Count; i++)
            {
                if (_conditions[i].IsCompleted(context))
                {
                    return true;
                }
            }

            for (var i = 0; i < _childGroups.Count; i++)
            {
                if (_childGroups[i].IsCompleted(context))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
