/*
 * Handles each DeleteActiveModifiers mark by removing character modifiers whose subject is the
 * marked entity. It also removes weapon modifiers whose weapon belongs to that entity. Once a mark
 * has been handled, it is removed as well. The marks come from the character destruction system.
 */
using Aftermath.Common.ECS;

namespace Aftermath.Common.WorldState
{
    /// <summary>
    /// Removes every active modifier on a destroyed character and on its weapons; spawning adds
    /// them again.
    /// </summary>
    public sealed class DeleteActiveModifiersSystem : ExecutableSystem
    {
        public override void Execute(GameState gs)
        {
            var marks = gs.Pools.Deferred.GetDeleter(gs.WorldState.DeleteActiveModifiers);
            var characterModifiers = gs.Pools.Deferred.GetDeleter(gs.WorldState.ActiveCharacterModifier);
            var weaponModifiers = gs.Pools.Deferred.GetDeleter(gs.WorldState.ActiveWeaponModifier);
            // Each mark triggers a full scan of both modifier collections, so the cost grows with
            // marks times modifiers.
            foreach (var id in gs.WorldState.DeleteActiveModifiers.ComponentIds)
            {
                foreach (var kvp in gs.WorldState.ActiveCharacterModifier)
                {
                    if (kvp.Value.Subject != null && kvp.Value.Subject.Id == id)
                    {
                        characterModifiers.Delete(kvp.Key);
                    }
                }

                foreach (var kvp in gs.WorldState.ActiveWeaponModifier)
                {
                    var subject = kvp.Value.Subject;
                    var weapon = subject != null ? gs.WorldState.Weapon[subject.Id] : null;
                    // A weapon modifier with no subject, or whose subject no longer has a Weapon
                    // component, is also removed, whichever mark is being handled.
                    if (subject == null || weapon == null || weapon.Owner.Id == id)
                    {
                        weaponModifiers.Delete(kvp.Key);
                    }
                }

                // Removing the mark makes each one act on a single tick only.
                marks.Delete(id);
            }
        }
    }
}
