using Aftermath.Common.ECS;

namespace Aftermath.Common.WorldState.DamageSystems
{
    /// <summary>
    /// Drops the previous tick's hit records once the bots have seen them (they stay in the
    /// history for the under-fire check).
    /// </summary>
    public sealed class DeleteDamageAiInfoSystem : ExecutableSystem
    {
        public override void Execute(GameState gs)
        {
            gs.WorldState.DamageAiInfo.Clear();
        }
    }
}
