/*
 * Holds one integer, ActiveTime, as an entity component. Reset zeroes it, DifferForPack and ==
 * compare it, and Copy brings one id in the target TableSet in line with the source. Copy deletes
 * the target component when the source lacks one, and otherwise reuses or adds it and copies
 * ActiveTime.
 */
using Aftermath.Common.ECS;
using Aftermath.Common.RuleBook;


namespace Aftermath.Common.Score
{
    public sealed class InvisibilityUsage : IComponent
    {
        public int ActiveTime;

        public InvisibilityUsage()
        {
    
        }

        public void Reset()
        {
            ActiveTime = 0;
        }

        /// <summary>
        /// Looks only at ActiveTime, and both arguments must be non-null because neither is
        /// checked.
        /// </summary>
        public static bool DifferForPack(InvisibilityUsage c1, InvisibilityUsage c2)
        {
            if (c1.ActiveTime != c2.ActiveTime) {
                return true;
            }
            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        
        /// <summary>
        /// Uses the == operator, so equality depends on ActiveTime, not identity. A null or
        /// foreign-typed obj returns false.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is InvisibilityUsage && (InvisibilityUsage) obj == this;
        }

        /// <summary>
        /// The order matters: the source is inspected before the target, so an absent source
        /// removes the target without ever creating one.
        /// </summary>
        public static void Copy(TableSet @from, TableSet to, uint id)
        {
            var f = @from[id].InvisibilityUsage;
            if (f == null) {
                to[id].DelInvisibilityUsage();
                return;
            }
            var t = to[id].InvisibilityUsage;
            if (t == null) {
                t = to[id].AddInvisibilityUsage();
            }
            t.ActiveTime = f.ActiveTime;
        }

        /// <summary>
        /// Nulls are resolved before ActiveTime is read. Both null counts as equal, and a single
        /// null counts as unequal.
        /// </summary>
        public static bool operator ==(InvisibilityUsage a, InvisibilityUsage b) 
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
            if (a.ActiveTime != b.ActiveTime) {
                return false;
            }
            return true;   
        }

        public static bool operator !=(InvisibilityUsage a, InvisibilityUsage b)
        {
            return !(a==b);
        }

    }
}
