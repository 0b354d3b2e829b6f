/*
 * Marks a weapon entity as ready to fire through the mere presence of a component that carries no
 * data. Copy mirrors that presence from one TableSet to another for the same id. DifferForPack and
 * == look only at whether each side is null, so any two present markers count as equal.
 */
using Aftermath.Common.ECS;

namespace Aftermath.Common.WorldState
{
    /// <summary>
    /// Marker: the weapon is ready to shoot.
    /// </summary>
    public sealed class WeaponReady : IComponent
    {
        public WeaponReady()
        {
        }

        public void Reset()
        {
        }

        /// <summary>
        /// Always false, because a marker with no fields has nothing that could differ between two
        /// instances.
        /// </summary>
        public static bool DifferForPack(WeaponReady c1, WeaponReady c2)
        {
            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            return obj is WeaponReady && (WeaponReady) obj == this;
        }

        public static void Copy(TableSet from, TableSet to, uint id)
        {
            var fc = from[id].WeaponReady;
            // Absence in the source removes the marker from the target, so presence ends up the
            // same in both tables.
            if (fc == null)
            {
                to[id].DelWeaponReady();
                return;
            }

            var tc = to[id].WeaponReady;
            if (tc == null)
                tc = to[id].AddWeaponReady();
        }

        public static bool operator ==(WeaponReady a, WeaponReady b)
        {
            if (ReferenceEquals(a, null) && ReferenceEquals(b, null))
                return true;
            if (ReferenceEquals(a, null) && !ReferenceEquals(b, null))
                return false;
            if (!ReferenceEquals(a, null) && ReferenceEquals(b, null))
                return false;

            return true;
        }

        public static bool operator !=(WeaponReady a, WeaponReady b)
        {
            return !(a == b);
        }
    }
}
