/*
 * Flags, by presence alone, that a weapon has fired the final round of its clip; the component
 * stores no data. Copy adds or deletes it on the target TableSet so that the given id matches the
 * source. DifferForPack and == look only at null versus non-null, making any two present instances
 * equal.
 */
using Aftermath.Common.ECS;

namespace Aftermath.Common.WorldState
{
    /// <summary>
    /// Marker: the weapon has just shot the last bullet of its clip.
    /// </summary>
    public sealed class WeaponShotLastBullet : IComponent
    {
        public WeaponShotLastBullet()
        {
        }

        public void Reset()
        {
        }

        /// <summary>
        /// No fields means no change to send, so the answer is false for any two instances.
        /// </summary>
        public static bool DifferForPack(WeaponShotLastBullet c1, WeaponShotLastBullet c2)
        {
            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            return obj is WeaponShotLastBullet && (WeaponShotLastBullet) obj == this;
        }

        public static void Copy(TableSet from, TableSet to, uint id)
        {
            var fc = from[id].WeaponShotLastBullet;
            // The source decides: absent there means deleted here, and present there means added
            // here when not yet present.
            if (fc == null)
            {
                to[id].DelWeaponShotLastBullet();
                return;
            }

            var tc = to[id].WeaponShotLastBullet;
            if (tc == null)
                tc = to[id].AddWeaponShotLastBullet();
        }

        public static bool operator ==(WeaponShotLastBullet a, WeaponShotLastBullet b)
        {
            if (ReferenceEquals(a, null) && ReferenceEquals(b, null))
                return true;
            if (ReferenceEquals(a, null) && !ReferenceEquals(b, null))
                return false;
            if (!ReferenceEquals(a, null) && ReferenceEquals(b, null))
                return false;

            return true;
        }

        public static bool operator !=(WeaponShotLastBullet a, WeaponShotLastBullet b)
        {
            return !(a == b);
        }
    }
}
