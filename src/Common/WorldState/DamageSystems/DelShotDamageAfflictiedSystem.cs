using Aftermath.Common.ECS;

namespace Aftermath.Common.WorldState.DamageSystems
{
    /// <summary>
    /// Shot-damage marks are per tick; they are cleared at the end of it.
    /// </summary>
    public sealed class DelShotDamageAfflictiedSystem : ExecutableSystem
    {
        public override void Execute(GameState gs)
        {
            gs.WorldState.ShotDamageAfflicted.Clear();
        }
    }
}
