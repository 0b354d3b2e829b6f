/*
 * Holds a fixed number of contact points, where a TravelDistance of float.MaxValue marks an empty
 * slot.
 */
using System;
using Volatile;

namespace Aftermath.Common.Physics
{
    public sealed class ContactPointList
    {
        public const float Tolerance = 0.01f;

        public ContactPointList(int maxPoints)
        {
            _points = new ContactPoint[maxPoints];
        }

        private readonly ContactPoint[] _points;

        /// <summary>
        /// Must run before first use: new slots start at distance 0 and would be taken for real
        /// points.
        /// </summary>
        public void Reset()
        {
            for (var i = 0; i < _points.Length; ++i)
                _points[i].TravelDistance = Single.MaxValue;
        }

        /// <summary>
        /// Overwrites the slot with the largest distance: an empty one while any is left, otherwise
        /// the farthest stored point, even if the new one is farther.
        /// </summary>
        public void Add(ref ContactPoint point)
        {
            var minPointIndex = 0;
            for (var i = 1; i < _points.Length; ++i)
                if (_points[i].TravelDistance > _points[minPointIndex].TravelDistance) minPointIndex = i;
            _points[minPointIndex] = point;
        }

        /// <summary>
        /// Takes the closest point out by marking its slot empty, and returns true only when it
        /// lies within minDistance plus Tolerance; an empty list yields float.MaxValue and false.
        /// </summary>
        public bool TryPopClosest(float minDistance, out ContactPoint point)
        {
            var minPointIndex = 0;
            for (var i = 1; i < _points.Length; ++i)
                if (_points[i].TravelDistance < _points[minPointIndex].TravelDistance)
                    minPointIndex = i;

            point = _points[minPointIndex];
            _points[minPointIndex].TravelDistance = Single.MaxValue;
            
            return point.TravelDistance < minDistance + Tolerance;
        }
    }
}
