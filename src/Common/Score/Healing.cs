/*
 * Keeps three healing counters for an entity: provided, received and regeneration. Reset sets them
 * to zero, and DifferForPack and == compare all three. Copy makes the target TableSet's Healing
 * for one id mirror the source, removing it when the source has none and otherwise adding it if
 * missing before copying the values.
 */
using Aftermath.Common.ECS;
using Aftermath.Common.RuleBook;


namespace Aftermath.Common.Score
{
    public sealed class Healing : IComponent
    {
        public int HealingProvided;
        public int HealingReceived;
        public int Regeneration;

        public Healing()
        {
    
        }

        public void Reset()
        {
            HealingProvided = 0;
            HealingReceived = 0;
            Regeneration = 0;
        }

        /// <summary>
        /// Reports a difference as soon as any of the three counters differs. Both arguments are
        /// dereferenced without a null check.
        /// </summary>
        public static bool DifferForPack(Healing c1, Healing c2)
        {
            if (c1.HealingProvided != c2.HealingProvided) {
                return true;
            }
            if (c1.HealingReceived != c2.HealingReceived) {
                return true;
            }
            if (c1.Regeneration != c2.Regeneration) {
                return true;
            }
            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        
        /// <summary>
        /// Value equality through ==, so two separate instances with the same three counters
        /// compare Equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is Healing && (Healing) obj == this;
        }

        /// <summary>
        /// Example: a source with HealingProvided 50 overwrites an existing target's 20 with 50. A
        /// missing source deletes the target component instead.
        /// </summary>
        public static void Copy(TableSet @from, TableSet to, uint id)
        {
            var f = @from[id].Healing;
            if (f == null) {
                to[id].DelHealing();
                return;
            }
            var t = to[id].Healing;
            if (t == null) {
                t = to[id].AddHealing();
            }
            t.HealingProvided = f.HealingProvided;
            t.HealingReceived = f.HealingReceived;
            t.Regeneration = f.Regeneration;
        }

        /// <summary>
        /// One null operand makes the result false and two nulls make it true. Only after that are
        /// the three counters compared.
        /// </summary>
        public static bool operator ==(Healing a, Healing b) 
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
            if (a.HealingProvided != b.HealingProvided) {
                return false;
            }
            if (a.HealingReceived != b.HealingReceived) {
                return false;
            }
            if (a.Regeneration != b.Regeneration) {
                return false;
            }
            return true;   
        }

        public static bool operator !=(Healing a, Healing b)
        {
            return !(a==b);
        }

    }
}
