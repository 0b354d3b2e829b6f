/*
 * Gathers condition info into a dictionary keyed by string.
 */
using System.Collections.Generic;

namespace Aftermath.Client.GamePlay.Hints.ConfigParser
{
    public interface IConditionsInfoCollector
    {
        Dictionary<string, ConditionInfo> Collect();
    }
}
