/*
 * 2D vector helpers working in radians except where degrees are stated: turning an angle into a
 * unit direction and back, building rectangle corners from half-extents, measuring the unsigned
 * angle between vectors, and rotating a vector toward another.
 */
using Volatile;

namespace Aftermath.Common.Extensions {
	public static class Vector2Ext {
		/// <summary>
		/// With y up, corners run top-left, top-right, bottom-right, bottom-left; extents (2,1)
		/// give (-2,1),(2,1),(2,-1),(-2,-1).
		/// </summary>
		public static Vector2[] GetRectFromExtents(this Vector2 extents) {
			return new[] {
				new Vector2(-extents.x, extents.y),
				new Vector2(extents.x, extents.y),
				new Vector2(extents.x, -extents.y),
				new Vector2(-extents.x, -extents.y)
			};
		}

		/// <summary>
		/// Atan2 of the cross and dot products gives the signed angle between the vectors; taking
		/// its absolute value yields 0 to 180 degrees, e.g. (1,0) and (0,1) give 90.
		/// </summary>
		public static float CalculateAbsoluteAngleInDegrees(this Vector2 original, Vector2 other) {
			float angle = (float) System.Math.Atan2((original.x * other.y - original.y * other.x),
				(original.x * other.x + original.y * other.y));

			angle = System.Math.Abs(angle) * 180 / (float) System.Math.PI;
			return angle;
		}

		public static Vector2 GetDirection(this float rotationAngle) {
			return new Vector2((float) System.Math.Cos(rotationAngle), (float) System.Math.Sin(rotationAngle));
		}

		/// <summary>
		/// A quarter turn counterclockwise: angle 0 gives about (0,1), while the right direction
		/// gives about (0,-1).
		/// </summary>
		public static Vector2 GetLftDirection(this float rotationAngle) {
			return GetDirection(rotationAngle + ((float) System.Math.PI / 2f));
		}

		public static Vector2 GetRhtDirection(this float rotationAngle) {
			return GetDirection(rotationAngle - ((float) System.Math.PI / 2f));
		}

		public static float GetRotationAngle(this Vector2 direction) {
			return (float) System.Math.Atan2(direction.y, direction.x);
		}

		public static Vector2 RotateTo(this Vector2 v, Vector2 d, float angle) {
			// http://www.euclideanspace.com/maths/algebra/vectors/angleBetween/index.htm
			// v on d = v.j*d.i - v.i*d.j
			var abs = v.x * d.y - v.y * d.x;
			// The cross product's sign tells which side of v the vector d lies on; when it is zero
			// there is no side to turn toward, so this throws.
			if (abs == 0) {
				throw new System.ArgumentException("vectors v and d are collinear!");
			}

			// ToRadians
			var ang = angle * System.Math.PI / 180;
			// Rotating by sign times the angle turns v toward d: v=(1,0), d=(0,1) gives cross 1,
			// and 90 degrees yields about (0,1).
			var sign = System.Math.Sign(abs);
			return new Vector2(
				v.x * (float) System.Math.Cos(sign * ang) - v.y * (float) System.Math.Sin(sign * ang),
				v.y * (float) System.Math.Cos(sign * ang) + v.x * (float) System.Math.Sin(sign * ang));
		}
	}
}
