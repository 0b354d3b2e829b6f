using Aftermath.Common.ECS;

namespace Aftermath.Common.WorldState.DamageSystems
{
    /// <summary>
    /// Removes this tick's damage once everything that reads it has run.
    /// </summary>
    public sealed class DeleteDamageSystem : ExecutableSystem
    {
        public override void Execute(GameState gs)
        {
            gs.WorldState.Damage.Clear();
        }
    }
}
