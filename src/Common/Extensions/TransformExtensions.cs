/*
 * Tests whether a transform's position lies inside or exactly on a circle by comparing its
 * distance from the center with the radius.
 */
using Aftermath.Common.WorldState;
using Volatile;

namespace Aftermath.Common.Extensions {
	public static class TransformExtensions {
		public static bool IsInCircle(this Transform transform, Vector2 center, float radius) {
			Vector2 distVec = transform.Position - center;
			return distVec.magnitude <= radius;
		}
	}
}
