/*
 * A condition made of nested groups and plain conditions, so groups form a tree.
 */
using System.Collections.Generic;

namespace Aftermath.Client.GamePlay.Hints.Interfaces
{
    public interface IConditionsGroup: ICondition
    {
        List<IConditionsGroup> ChildGroups { get; }
        List<ICondition> Conditions { get; }
    }
}
