/*
 * Holds one counter, DamageAbsorbed, as an entity component. Reset clears it, DifferForPack and ==
 * compare it, and Copy brings one id in a target TableSet into line with the source. Copy deletes
 * the target component when the source lacks one, and otherwise adds it if missing and copies the
 * counter across.
 */
using Aftermath.Common.ECS;
using Aftermath.Common.RuleBook;


namespace Aftermath.Common.Score
{
    public sealed class ShieldUsage : IComponent
    {
        public int DamageAbsorbed;

        public ShieldUsage()
        {
    
        }

        public void Reset()
        {
            DamageAbsorbed = 0;
        }

        /// <summary>
        /// Compares DamageAbsorbed alone, dereferencing both arguments without a null check.
        /// </summary>
        public static bool DifferForPack(ShieldUsage c1, ShieldUsage c2)
        {
            if (c1.DamageAbsorbed != c2.DamageAbsorbed) {
                return true;
            }
            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        
        /// <summary>
        /// Goes through the field-wise == operator, so two instances with the same DamageAbsorbed
        /// are Equal. Null or other types give false.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is ShieldUsage && (ShieldUsage) obj == this;
        }

        /// <summary>
        /// Example: a source with DamageAbsorbed 120 and a target lacking the component produces a
        /// new target component holding 120. An absent source deletes the target's component.
        /// </summary>
        public static void Copy(TableSet @from, TableSet to, uint id)
        {
            var f = @from[id].ShieldUsage;
            if (f == null) {
                to[id].DelShieldUsage();
                return;
            }
            var t = to[id].ShieldUsage;
            if (t == null) {
                t = to[id].AddShieldUsage();
            }
            t.DamageAbsorbed = f.DamageAbsorbed;
        }

        /// <summary>
        /// Null operands are handled before DamageAbsorbed is read: both null is true and exactly
        /// one null is false.
        /// </summary>
        public static bool operator ==(ShieldUsage a, ShieldUsage b) 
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
            if (a.DamageAbsorbed != b.DamageAbsorbed) {
                return false;
            }
            return true;   
        }

        public static bool operator !=(ShieldUsage a, ShieldUsage b)
        {
            return !(a==b);
        }

    }
}
