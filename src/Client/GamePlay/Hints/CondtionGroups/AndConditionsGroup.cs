/*
 * Combines conditions and nested groups with logical AND, so a tree of these and OrConditionsGroup
 * nodes can express compound hint rules; both lists are kept by reference from the caller.
 */
using System.Collections.Generic;
using Aftermath.Client.GamePlay.Hints.Interfaces;

namespace Aftermath.Client.GamePlay.Hints.CondtionGroups
{
    public class AndConditionsGroup : IConditionsGroup
    {
        private readonly List<IConditionsGroup> _childGroups;
        private readonly List<ICondition> _conditions;

        public AndConditionsGroup(List<IConditionsGroup> childGroups, List<ICondition> conditions)
        {
            _childGroups = childGroups;
            _conditions = conditions;
        }
        List<IConditionsGroup> IConditionsGroup.ChildGroups => _childGroups;
        List<ICondition> IConditionsGroup.Conditions => _conditions;
        bool ICondition.IsRevert { get; set; }

        /// <summary>
        /// Checks the flat conditions first and then the child groups, returning false at the first
        /// incomplete one so later checks are skipped; with both lists empty the result is true.
        /// </summary>
        bool ICondition.IsCompleted(IHintContext context)
        {
            for (var i = 0; i < _conditions.Count; i++)
            {
                if (!_conditions[i].IsCompleted(context))
                {
                    return false;
                }
            }

            for (var i = 0; i < _childGroups.Count; i++)
            {
                if (!_childGroups[i].IsCompleted(context))
                {
                    return false;
                }
            }

            return true;
        }
    }
}
