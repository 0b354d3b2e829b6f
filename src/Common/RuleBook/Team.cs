/*
 * Marks an entity as a team through an ECS component that holds no data, so only its presence
 * matters. Copy mirrors whether the component exists, and equality only tells null apart from
 * non-null.
 */
using Aftermath.Common.ECS;
using Volatile;

namespace Aftermath.Common.RuleBook
{
    public sealed class Team : IComponent
    {
        public Team() { }

        public void Reset() 
        {
        }
        
        public static bool DifferForPack(Team c1, Team c2)
        {
            // With no fields there is nothing to pack, so two Team components never differ.
            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            return (obj is Team) && ((Team)obj == this);
        }

        public static void Copy(TableSet from, TableSet to, uint id)
        {
            var c1 = from[id].Team;
            // A missing source component deletes the target's Team, so a removal is mirrored.
            if (c1 == null) { to[id].DelTeam(); return; }

            var c2 = to[id].Team;
            // Only presence is mirrored; the added component is not kept because there are no
            // fields to assign.
            if (c2 == null) { to[id].AddTeam(); }
        }

        public static bool operator ==(Team a, Team b)
        {
            if ((object)a == null && (object)b == null) return true;
            if ((object)a == null && (object)b != null) return false;
            if ((object)a != null && (object)b == null) return false;

            // Any two non-null Team components are equal, since the type has no fields to compare.
            return true;
        }

        public static bool operator !=(Team a, Team b)
        {
            return !(a == b);
        }
    }
}
