/*
 * Stores five integer barrel counters for an entity as a component. It provides helpers to zero
 * them, to compare two instances and to copy the component between two TableSets. Copy mirrors
 * presence as well as values: a missing source component removes the target's, and otherwise the
 * target's is created if needed and then overwritten field by field. DifferForPack and the ==
 * operator check the same five fields, and == also handles null operands.
 */
using Aftermath.Common.ECS;
using Aftermath.Common.RuleBook;


namespace Aftermath.Common.Score
{
    public sealed class BarrelUsage : IComponent
    {
        public int BarrelsDestroyed;
        public int KilledOthersByBarrel;
        public int KilledTeammates;
        public int Suicides;
        public int WasKilledByBarrel;

        public BarrelUsage()
        {
    
        }

        /// <summary>
        /// Puts all five counters back to zero. That is the same state a new instance starts in,
        /// since int fields default to zero.
        /// </summary>
        public void Reset()
        {
            BarrelsDestroyed = 0;
            KilledOthersByBarrel = 0;
            KilledTeammates = 0;
            Suicides = 0;
            WasKilledByBarrel = 0;
        }

        /// <summary>
        /// Returns true at the first field that differs and false only when all five match. Neither
        /// argument is null-checked, so both must be non-null.
        /// </summary>
        public static bool DifferForPack(BarrelUsage c1, BarrelUsage c2)
        {
            if (c1.BarrelsDestroyed != c2.BarrelsDestroyed) {
                return true;
            }
            if (c1.KilledOthersByBarrel != c2.KilledOthersByBarrel) {
                return true;
            }
            if (c1.KilledTeammates != c2.KilledTeammates) {
                return true;
            }
            if (c1.Suicides != c2.Suicides) {
                return true;
            }
            if (c1.WasKilledByBarrel != c2.WasKilledByBarrel) {
                return true;
            }
            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        
        /// <summary>
        /// Delegates to the == operator, so two distinct instances with equal counters are Equal. A
        /// null or non-BarrelUsage obj fails the is test and yields false.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is BarrelUsage && (BarrelUsage) obj == this;
        }

        /// <summary>
        /// Example: a source with Suicides 2 and no target component produces a new target
        /// component with Suicides 2. A source with no component deletes the target's component
        /// whatever it held.
        /// </summary>
        public static void Copy(TableSet @from, TableSet to, uint id)
        {
            var f = @from[id].BarrelUsage;
            if (f == null) {
                to[id].DelBarrelUsage();
                // The early return keeps the field copy below from dereferencing a null source.
                return;
            }
            var t = to[id].BarrelUsage;
            if (t == null) {
                t = to[id].AddBarrelUsage();
            }
            t.BarrelsDestroyed = f.BarrelsDestroyed;
            t.KilledOthersByBarrel = f.KilledOthersByBarrel;
            t.KilledTeammates = f.KilledTeammates;
            t.Suicides = f.Suicides;
            t.WasKilledByBarrel = f.WasKilledByBarrel;
        }

        /// <summary>
        /// The null cases are settled first so the field comparisons only run with both operands
        /// non-null. Two nulls are equal; exactly one null is unequal.
        /// </summary>
        public static bool operator ==(BarrelUsage a, BarrelUsage b) 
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
            if (a.BarrelsDestroyed != b.BarrelsDestroyed) {
                return false;
            }
            if (a.KilledOthersByBarrel != b.KilledOthersByBarrel) {
                return false;
            }
            if (a.KilledTeammates != b.KilledTeammates) {
                return false;
            }
            if (a.Suicides != b.Suicides) {
                return false;
            }
            if (a.WasKilledByBarrel != b.WasKilledByBarrel) {
                return false;
            }
            return true;   
        }

        public static bool operator !=(BarrelUsage a, BarrelUsage b)
        {
            return !(a==b);
        }

    }
}
