/*
 * Gives the list of utility AIs for one AiSystems value.
 */
using System.Collections.Generic;

namespace Aftermath.Common.WorldState.AI.Interfaces {
    public interface IAiUtilityFactory {
        List<IUtilityAi> GetUtilityAis(AiSystems system);
    }
}
