/*
 * Cloneable AI action: cooldown and in-progress checks, then Execute, all given a context.
 */
namespace Aftermath.Common.WorldState.AI.UtilityAI.Interfaces {
    public interface IAction : IClone<IAction> {
        bool InCooldown(IContext context);
        bool InProgress(IContext context);
        void Execute(IContext context);
    }
}
