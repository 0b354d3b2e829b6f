/*
 * Holds a single integer, TimeControlledByAI, as an entity component. Reset zeroes it,
 * DifferForPack and == compare it, and Copy makes the target TableSet match the source for one id.
 * Copy deletes the target's component when the source has none, and otherwise creates it if needed
 * before copying the value.
 */
using Aftermath.Common.ECS;
using Aftermath.Common.RuleBook;


namespace Aftermath.Common.Score
{
    public sealed class Bot : IComponent
    {
        public int TimeControlledByAI;

        public Bot()
        {
    
        }

        public void Reset()
        {
            TimeControlledByAI = 0;
        }

        /// <summary>
        /// Compares only TimeControlledByAI, with no null check, so both arguments must be
        /// non-null.
        /// </summary>
        public static bool DifferForPack(Bot c1, Bot c2)
        {
            if (c1.TimeControlledByAI != c2.TimeControlledByAI) {
                return true;
            }
            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        
        /// <summary>
        /// Routed through == so equality is by value, not by reference. A null or non-Bot obj
        /// returns false.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is Bot && (Bot) obj == this;
        }

        /// <summary>
        /// The source is checked first. If it is absent, the target is removed and nothing else
        /// runs; if present, an existing target component is reused rather than replaced.
        /// </summary>
        public static void Copy(TableSet @from, TableSet to, uint id)
        {
            var f = @from[id].Bot;
            if (f == null) {
                to[id].DelBot();
                return;
            }
            var t = to[id].Bot;
            if (t == null) {
                t = to[id].AddBot();
            }
            t.TimeControlledByAI = f.TimeControlledByAI;
        }

        /// <summary>
        /// The null branches run before the field read, which avoids dereferencing null. Both null
        /// gives true, and one null gives false.
        /// </summary>
        public static bool operator ==(Bot a, Bot b) 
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
            if (a.TimeControlledByAI != b.TimeControlledByAI) {
                return false;
            }
            return true;   
        }

        public static bool operator !=(Bot a, Bot b)
        {
            return !(a==b);
        }

    }
}
