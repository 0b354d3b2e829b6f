/*
 * Stores a count of ammo crates picked up by an entity as a component. Reset zeroes the count,
 * DifferForPack and == compare it, and Copy makes the target TableSet's PowerUp for one id match
 * the source. A missing source deletes the target's component; otherwise the target's is added if
 * absent and given the source's count.
 */
using Aftermath.Common.ECS;
using Aftermath.Common.RuleBook;


namespace Aftermath.Common.Score
{
    public sealed class PowerUp : IComponent
    {
        public int AmmoCratesPicked;

        public PowerUp()
        {
    
        }

        public void Reset()
        {
            AmmoCratesPicked = 0;
        }

        /// <summary>
        /// Compares AmmoCratesPicked only; neither argument is null-checked.
        /// </summary>
        public static bool DifferForPack(PowerUp c1, PowerUp c2)
        {
            if (c1.AmmoCratesPicked != c2.AmmoCratesPicked) {
                return true;
            }
            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        
        /// <summary>
        /// Equality is delegated to ==, which compares AmmoCratesPicked; null or another type
        /// yields false.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is PowerUp && (PowerUp) obj == this;
        }

        /// <summary>
        /// Example: a source count of 3 leaves the target with a PowerUp holding 3, whether or not
        /// the target had one before.
        /// </summary>
        public static void Copy(TableSet @from, TableSet to, uint id)
        {
            var f = @from[id].PowerUp;
            if (f == null) {
                to[id].DelPowerUp();
                return;
            }
            var t = to[id].PowerUp;
            if (t == null) {
                t = to[id].AddPowerUp();
            }
            t.AmmoCratesPicked = f.AmmoCratesPicked;
        }

        /// <summary>
        /// The three null checks come first so AmmoCratesPicked is only read from non-null
        /// operands.
        /// </summary>
        public static bool operator ==(PowerUp a, PowerUp b) 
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
            if (a.AmmoCratesPicked != b.AmmoCratesPicked) {
                return false;
            }
            return true;   
        }

        public static bool operator !=(PowerUp a, PowerUp b)
        {
            return !(a==b);
        }

    }
}
