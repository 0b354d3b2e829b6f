/*
 * Tracks four grenade counters for an entity: damage, effective uses, selections and uses. Reset
 * zeroes them, and DifferForPack and == compare them one field at a time. Copy synchronises one id
 * from a source TableSet to a target: it deletes the target component when the source has none,
 * and otherwise reuses or adds a target component and copies all four fields onto it.
 */
using Aftermath.Common.ECS;
using Aftermath.Common.RuleBook;


namespace Aftermath.Common.Score
{
    public sealed class GrenadeUsage : IComponent
    {
        public int GrenadeDamage;
        public int GrenadeEffectiveUses;
        public int GrenadeSelect;
        public int GrenadeUsed;

        public GrenadeUsage()
        {
    
        }

        /// <summary>
        /// Returns every counter to zero, matching a newly constructed instance.
        /// </summary>
        public void Reset()
        {
            GrenadeDamage = 0;
            GrenadeEffectiveUses = 0;
            GrenadeSelect = 0;
            GrenadeUsed = 0;
        }

        /// <summary>
        /// Checks the four fields in declaration order and stops at the first mismatch. Example:
        /// equal damage but GrenadeUsed 3 against 4 returns true on the last check. Null arguments
        /// are not handled.
        /// </summary>
        public static bool DifferForPack(GrenadeUsage c1, GrenadeUsage c2)
        {
            if (c1.GrenadeDamage != c2.GrenadeDamage) {
                return true;
            }
            if (c1.GrenadeEffectiveUses != c2.GrenadeEffectiveUses) {
                return true;
            }
            if (c1.GrenadeSelect != c2.GrenadeSelect) {
                return true;
            }
            if (c1.GrenadeUsed != c2.GrenadeUsed) {
                return true;
            }
            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        
        /// <summary>
        /// Equality goes through the field-wise == operator; an obj of another type or null yields
        /// false.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is GrenadeUsage && (GrenadeUsage) obj == this;
        }

        /// <summary>
        /// After this call the target either has no GrenadeUsage, when the source has none, or one
        /// whose four fields equal the source's.
        /// </summary>
        public static void Copy(TableSet @from, TableSet to, uint id)
        {
            var f = @from[id].GrenadeUsage;
            if (f == null) {
                to[id].DelGrenadeUsage();
                return;
            }
            var t = to[id].GrenadeUsage;
            if (t == null) {
                t = to[id].AddGrenadeUsage();
            }
            t.GrenadeDamage = f.GrenadeDamage;
            t.GrenadeEffectiveUses = f.GrenadeEffectiveUses;
            t.GrenadeSelect = f.GrenadeSelect;
            t.GrenadeUsed = f.GrenadeUsed;
        }

        /// <summary>
        /// Null handling comes first, so the field checks only see two non-null instances. Any
        /// single differing field makes the result false.
        /// </summary>
        public static bool operator ==(GrenadeUsage a, GrenadeUsage b) 
        {
            if (ReferenceEquals(a, null) && ReferenceEquals(b, null)) {
                return true;
            }
            if (ReferenceEquals(a, null) && !ReferenceEquals(b, null)) {
                return false;
            }
            if (!ReferenceEquals(a, null) && ReferenceEquals(b, null)) {
                return false;
            }
            if (a.GrenadeDamage != b.GrenadeDamage) {
                return false;
            }
            if (a.GrenadeEffectiveUses != b.GrenadeEffectiveUses) {
                return false;
            }
            if (a.GrenadeSelect != b.GrenadeSelect) {
                return false;
            }
            if (a.GrenadeUsed != b.GrenadeUsed) {
                return false;
            }
            return true;   
        }

        public static bool operator !=(GrenadeUsage a, GrenadeUsage b)
        {
            return !(a==b);
        }

    }
}
