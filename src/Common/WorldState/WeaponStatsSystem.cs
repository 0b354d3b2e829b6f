/*
 * Recomputes weapon stats by passing each weapon with a WeaponStats component to
 * WeaponModifierApplier.Apply, either for all weapons or only for those owned by one avatar.
 */
using Aftermath.Common.ECS;

namespace Aftermath.Common.WorldState
{
    public sealed class WeaponStatsSystem : ExecutableSystem
    {
        /// <summary>
        /// One workspace instance is reused for every Apply call this system makes.
        /// </summary>
        private readonly WeaponModifierApplier.WorkSpace _workSpace = new WeaponModifierApplier.WorkSpace();

        public WeaponStatsSystem()
        {
        }

        public override void Execute(GameState gs)
        {
            foreach (var id in gs.WorldState.WeaponStats.ComponentIds)
            {
                ExecuteWeaponStats(gs, id);
            }
        }

        public override void Execute(GameState gs, uint avatarId)
        {
            foreach (var id in gs.WorldState.WeaponStats.ComponentIds)
            {
                var weaponComponent = gs.WorldState.Weapon[id];
                // The stats id also indexes the Weapon component, so each stats id needs a Weapon
                // with an Owner.
                if (weaponComponent.Owner.Id == avatarId)
                {
                    ExecuteWeaponStats(gs, id);
                }
            }
        }

        private void ExecuteWeaponStats(GameState gs, uint statId)
        {
            WeaponModifierApplier.Apply(gs, statId, _workSpace);
        }
    }
}
