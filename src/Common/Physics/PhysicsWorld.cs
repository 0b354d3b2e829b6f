/*
 * Wraps a Volatile VoltWorld created with 32 ticks of history, which the ray and circle casts can
 * look back into through ticksBehind. Every body carries its game tag in UserData, but only
 * dynamic bodies go into the tag cache. HasBody, GetBody, both Update overloads and UpdateBody
 * therefore work only for dynamic tags, and nothing here removes a static body.
 */
using System.Collections.Generic;
using Aftermath.Common.Extensions;
using Aftermath.Common.WorldState;
using Volatile;

namespace Aftermath.Common.Physics
{
    public sealed class PhysicsWorld
    {
        public const int HistoryLength = 32;
        public PhysicsWorld(float deltaTime)
        {
            _voltWorld = new VoltWorld(HistoryLength, 0.999f) {DeltaTime = deltaTime};
        }

        private readonly VoltWorld _voltWorld;
        /// <summary>
        /// Dynamic bodies only, keyed by tag; a tag can be added once, as Dictionary.Add throws on
        /// a repeat.
        /// </summary>
        private readonly Dictionary<uint, VoltBody> _cache = new Dictionary<uint, VoltBody>();
        /// <summary>
        /// Reused list for RemoveOrphanedDynamicBodies, since the cache cannot change while it is
        /// being enumerated.
        /// </summary>
        private readonly List<KeyValuePair<uint, VoltBody>> _toDel = new List<KeyValuePair<uint, VoltBody>>();

        public bool HasBody(uint tag)
        {
            return _cache.ContainsKey(tag);
        }

        public VoltBody GetBody(uint tag)
        {
            // Returns null for unknown or static tags.
            _cache.TryGetValue(tag, out var result);
            return result;
        }

        public VoltRayResult RayCast(Vector2 origin, Vector2 direction, float distance, VoltBodyFilter filter, int ticksBehind = 0)
        {
            // Direction is normalised here, so callers can pass any length.
            var rayCast = new VoltRayCast(origin, direction.normalized, distance);
            var result = new VoltRayResult();
            _voltWorld.RayCast(ref rayCast, ref result, filter, ticksBehind);
            return result;
        }

        public VoltRayResult CircleCast(Vector2 origin, Vector2 direction, float distance, float radius, VoltBodyFilter filter, int ticksBehind = 0)
        {
            var rayCast = new VoltRayCast(origin, direction.normalized, distance);
            var result = new VoltRayResult();
            _voltWorld.CircleCast(ref rayCast, radius, ref result, filter, ticksBehind);
            return result;
        }
        
        /// <summary>
        /// Removes from both the world and the cache every cached body whose tag has no dynamic
        /// body entry in the given world state.
        /// </summary>
        public void RemoveOrphanedDynamicBodies(TableSet currentWorld)
        {
            _toDel.Clear();
            foreach (var p in _cache)
            {
                var i = p.Key;
                var isDynamic = currentWorld.PhysicsDynamicBody[i] != null;
                if (isDynamic)
                    continue;
                _toDel.Add(p);
            }
            foreach (var p in _toDel)
            {
                _voltWorld.RemoveBody(p.Value);
                _cache.Remove(p.Key);
            }
        }

        public void Update()
        {
            _voltWorld.Update();
        }

        /// <summary>
        /// Advances one cached body; an unknown tag throws KeyNotFoundException.
        /// </summary>
        public void Update(uint tag)
        {
            var body = _cache[tag];
            _voltWorld.Update(body, true);
        }

        public void UpdateBody(uint tag, Vector2 position, float angle)
        {
            var body = _cache[tag];
            body.Set(position, angle);
        }

        /// <summary>
        /// Static bodies are tagged but not cached, so they cannot be looked up or removed by tag.
        /// </summary>
        public void CreateStaticCircle(Vector2 origin, float radius, uint tag)
        {
            var circle = _voltWorld.CreateCircleWorldSpace(origin, radius);
            var body = _voltWorld.CreateStaticBody(origin, 0, circle);
            body.UserData = tag;
        }
        
        public void CreateDynamicCircle(Vector2 origin, float radius, uint tag)
        {
            var circle = _voltWorld.CreateCircleWorldSpace(origin, radius);
            var body = _voltWorld.CreateDynamicBody(origin, 0, circle);
            body.UserData = tag;
            // Dynamic bodies get the filter below.
            body.CollisionFilter = StaticCollisionFilter;
            _cache.Add(tag, body);
        }

        public void CreateStaticSquare(Vector2 origin, float rotationAngle, Vector2 extents, uint tag)
        {
            var square = _voltWorld.CreatePolygonBodySpace(Vector2Ext.GetRectFromExtents(extents));
            var body = _voltWorld.CreateStaticBody(origin, rotationAngle, square);
            body.UserData = tag;
        }

        public void CreateDynamicSquare(Vector2 origin, float rotationAngle, Vector2 extents, uint tag)
        {
            var square = _voltWorld.CreatePolygonBodySpace(Vector2Ext.GetRectFromExtents(extents));
            var body = _voltWorld.CreateDynamicBody(origin, rotationAngle, square);
            body.UserData = tag;
            body.CollisionFilter = StaticCollisionFilter;
            _cache.Add(tag, body);
        }

        public IEnumerable<VoltBody> GetBodies()
        {
            return _voltWorld.Bodies;
        }

        /// <summary>
        /// Accepts a body pair only when its second body is static.
        /// </summary>
        private static bool StaticCollisionFilter(VoltBody a, VoltBody b)
        {
            return b.IsStatic;
        }
    }
}
