/*
 * AI system identifiers, numbered explicitly from 0 through 3.
 */
namespace Aftermath.Common.WorldState.AI {
    public enum AiSystems {
        PreBehaviour = 0,
        SelectTarget = 1,
        MovingSystem = 2,
        Decision = 3
    }
}
