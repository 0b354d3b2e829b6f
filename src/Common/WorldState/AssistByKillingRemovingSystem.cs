using Aftermath.Common.ECS;

namespace Aftermath.Common.WorldState
{
    /// <summary>
    /// Assists are scored on the tick of the kill; they are cleared at its end.
    /// </summary>
    public sealed class AssistByKillingRemovingSystem : ExecutableSystem
    {
        public override void Execute(GameState gs)
        {
            gs.WorldState.AssistByKilling.Clear();
        }
    }
}
