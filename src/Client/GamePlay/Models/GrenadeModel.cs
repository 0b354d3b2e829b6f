/*
 * Mutable grenade state: id, active flags, owning class id, and full and remaining cooldown.
 */
namespace Aftermath.Client.GamePlay.Models {
    public sealed class GrenadeModel {
        public string Id;
        public bool IsActive;

        public float Cooldown;
        public float CurrentCooldown;

        public string ClassId;
        public bool IsActiveInMatch;
    }
}
