using UnityEngine;

namespace Assets.Aftermath.Code.Graphics
{
	/// <summary>
	/// A rectangle on the ground that blocks sight: Width along the object's right axis, Height
	/// along its forward axis, centred on its position. Corners and bounds are in world XZ.
	/// </summary>
	public class Obstacle : MonoBehaviour
	{
		[SerializeField]
		private float _width = 1.0f;

		[SerializeField]
		private float _height = 1.0f;

		private readonly Vector2[] _corners = new Vector2[4];

		public float Width { get { return _width; } set { _width = value; } }
		public float Height { get { return _height; } set { _height = value; } }

		/// <summary>
		/// Corners in order around the rectangle, so corners 1 and 3 are the neighbours of corner
		/// 0. The array is refilled on each read.
		/// </summary>
		public Vector2[] Corners
		{
			get
			{
				var position = transform.position;
				var right = transform.right;
				var forward = transform.forward;
				var center = new Vector2(position.x, position.z);
				var halfWidth = new Vector2(right.x, right.z).normalized * (_width * 0.5f);
				var halfHeight = new Vector2(forward.x, forward.z).normalized * (_height * 0.5f);

				_corners[0] = center - halfWidth - halfHeight;
				_corners[1] = center - halfWidth + halfHeight;
				_corners[2] = center + halfWidth + halfHeight;
				_corners[3] = center + halfWidth - halfHeight;
				return _corners;
			}
		}

		/// <summary>
		/// Lowest x and y over the corners.
		/// </summary>
		public Vector2 Inf
		{
			get
			{
				var corners = Corners;
				var inf = corners[0];
				for (var i = 1; i < corners.Length; ++i)
				{
					inf.x = Mathf.Min(inf.x, corners[i].x);
					inf.y = Mathf.Min(inf.y, corners[i].y);
				}
				return inf;
			}
		}

		/// <summary>
		/// Highest x and y over the corners.
		/// </summary>
		public Vector2 Sup
		{
			get
			{
				var corners = Corners;
				var sup = corners[0];
				for (var i = 1; i < corners.Length; ++i)
				{
					sup.x = Mathf.Max(sup.x, corners[i].x);
					sup.y = Mathf.Max(sup.y, corners[i].y);
				}
				return sup;
			}
		}
	}
}
