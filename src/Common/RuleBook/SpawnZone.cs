/*
 * Describes a spawn area, given by a centre and a size and tied to an optional team entity, as an
 * ECS component. Copy mirrors the component from one TableSet to another, deleting the target's
 * component when the source has none. DifferForPack and the equality operators decide whether two
 * zones match, exactly or within 0.01 per coordinate. Team is compared and copied by its Id rather
 * than by object, so zones held in different TableSets can still match.
 */
using Aftermath.Common.ECS;
using System;
using Volatile;

namespace Aftermath.Common.RuleBook
{
    public sealed class SpawnZone : IComponent
    {
        public Vector2 Centre;
        public Vector2 Size;
        public Entity Team;

        public SpawnZone() { }

        public void Reset() 
        {
            Centre = new Vector2();
            Size = new Vector2();
            Team = null;
        }

        public static bool DifferForPack(SpawnZone c1, SpawnZone c2)
        {
            if (c1.Centre.x != c2.Centre.x || c1.Centre.y != c2.Centre.y) return true;
            if (c1.Size.x != c2.Size.x || c1.Size.y != c2.Size.y) return true;
            // Team counts as unchanged when both sides are null or both share an Id; a null on one
            // side only is a difference.
            bool t1 = c1.Team == null;
            bool t2 = c2.Team == null;
            if (t1 != t2) return true;
            if (!t1 && c1.Team.Id != c2.Team.Id) return true; 
            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            return (obj is SpawnZone) && ((SpawnZone)obj == this);
        }

        public static void Copy(TableSet from, TableSet to, uint id)
        {
            var c1 = from[id].SpawnZone;
            if (c1 == null) { to[id].DelSpawnZone(); return; }

            var c2 = to[id].SpawnZone;
            if (c2 == null) { c2 = to[id].AddSpawnZone(); }

            c2.Centre = c1.Centre;
            c2.Size = c1.Size;
            // The team is looked up by Id in the target set, so the copy refers to the target's
            // entity rather than the source's; a null team stays null.
            c2.Team = c1.Team == null ? null : to[c1.Team.Id];
        }

        public static bool operator ==(SpawnZone a, SpawnZone b)
        {
            if ((object)a == null && (object)b == null) return true;
            if ((object)a == null && (object)b != null) return false;
            if ((object)a != null && (object)b == null) return false;

            // Centre and Size allow 0.01 per coordinate, so a Centre of (2, 3) matches (2.008, 3),
            // while Team still needs an exact Id match below.
            if (Math.Abs(a.Centre.x - b.Centre.x) > 0.01f || Math.Abs(a.Centre.y - b.Centre.y) > 0.01f) return false;
            if (Math.Abs(a.Size.x - b.Size.x) > 0.01f || Math.Abs(a.Size.y - b.Size.y) > 0.01f) return false;
            if (a.Team == null && b.Team != null) return false;
            if (a.Team != null && b.Team == null) return false; 
            if (a.Team != null && b.Team != null && a.Team.Id != b.Team.Id) return false;
            
            return true;
        }

        public static bool operator !=(SpawnZone a, SpawnZone b)
        {
            return !(a == b);
        }
    }
}
