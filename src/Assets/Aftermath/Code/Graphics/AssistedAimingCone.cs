/*
 * Creates a hidden mesh and material once in OnEnable, keeping any that already exist when the
 * component is enabled again, and hands them to the MeshFilter and MeshRenderer. The Angle and
 * Length setters only set a dirty flag, and only when the value actually changes. LateUpdate
 * rebuilds the mesh at most once per frame and pushes the colour and length to the material every
 * frame. OnDestroy detaches both objects and destroys them.
 */
using UnityEngine;

namespace Assets.Aftermath.Code.Graphics
{
	/// <summary>
	/// The flat cone shown in front of a weapon while aiming: a fan mesh of the given angle and
	/// length on the XZ plane, drawn with its own material and colour.
	/// </summary>
	[ExecuteInEditMode]
	[RequireComponent(typeof(MeshFilter))]
	[RequireComponent(typeof(MeshRenderer))]
	public class AssistedAimingCone : MonoBehaviour
	{
		[SerializeField]
		private Color _color = new Color(1.0f, 1.0f, 1.0f, 0.5f);
		[SerializeField]
		private float _angle = 30.0f;
		[SerializeField]
		private float _length = 5.0f;
		[SerializeField]
		private int _segments = 16;

		private MeshFilter _meshFilter;
		private MeshRenderer _meshRenderer;
		private Mesh _mesh;
		private Material _material;
		/// <summary>
		/// Starts true so that the first LateUpdate builds the fan.
		/// </summary>
		private bool _meshDirty = true;

		public Color Color { get { return _color; } set { _color = value; } }

		public float Angle
		{
			get { return _angle; }
			set
			{
				if (_angle == value)
					return;
				_angle = value;
				_meshDirty = true;
			}
		}

		public float Length
		{
			get { return _length; }
			set
			{
				if (_length == value)
					return;
				_length = value;
				_meshDirty = true;
			}
		}

		public Mesh Mesh { get { return _mesh; } }

		private void OnEnable()
		{
			_meshFilter = GetComponent<MeshFilter>();
			_meshRenderer = GetComponent<MeshRenderer>();

			if (!_mesh)
			{
				_mesh = new Mesh();
				_mesh.name = "AssistedAimingCone";
				// HideAndDontSave objects are neither saved nor cleaned up with the scene, so
				// OnDestroy has to destroy them itself.
				_mesh.hideFlags = HideFlags.HideAndDontSave;
				_meshFilter.sharedMesh = _mesh;
				_meshDirty = true;
			}

			if (!_material)
			{
				_material = new Material(Resources.Load<Shader>("Shaders/AssistedAimingCone"));
				_material.hideFlags = HideFlags.HideAndDontSave;
				_meshRenderer.sharedMaterial = _material;
			}
		}

		private void OnDestroy()
		{
			if (_meshFilter)
				_meshFilter.sharedMesh = null;
			if (_meshRenderer)
				_meshRenderer.sharedMaterial = null;

			if (_mesh)
			{
				Destroy(_mesh);
				_mesh = null;
			}

			if (_material)
			{
				Destroy(_material);
				_material = null;
			}
		}

		private void LateUpdate()
		{
			if (_meshDirty)
			{
				BuildMesh();
				_meshDirty = false;
			}

			// These values are sent every frame, so a Color change needs no rebuild.
			_material.SetColor(Uniforms._Color, _color);
			_material.SetFloat(Uniforms._Length, _length);
		}

		/// <summary>
		/// One vertex at the apex and segments + 1 along the arc, symmetric about forward (+Z); the
		/// UV's v runs from 0 at the apex to 1 on the arc.
		/// </summary>
		private void BuildMesh()
		{
			// Keeps at least one segment, so the division by segments below is never by zero.
			var segments = Mathf.Max(1, _segments);
			var vertices = new Vector3[segments + 2];
			var uvs = new Vector2[segments + 2];
			var triangles = new int[segments * 3];

			vertices[0] = Vector3.zero;
			uvs[0] = new Vector2(0.5f, 0.0f);

			var halfAngle = _angle * 0.5f * Mathf.Deg2Rad;
			for (var i = 0; i <= segments; ++i)
			{
				var t = (float) i / segments;
				// With Angle 30 and 16 segments, the half angle is 15°, so i=0 lies at -15° and
				// i=16 at +15°, each at distance Length from the apex.
				var angle = Mathf.Lerp(-halfAngle, halfAngle, t);
				vertices[i + 1] = new Vector3(Mathf.Sin(angle), 0.0f, Mathf.Cos(angle)) * _length;
				uvs[i + 1] = new Vector2(t, 1.0f);
			}

			for (var i = 0; i < segments; ++i)
			{
				// Each triangle joins the apex with two neighbouring arc vertices, so 16 segments
				// make 48 indices.
				triangles[i * 3] = 0;
				triangles[i * 3 + 1] = i + 1;
				triangles[i * 3 + 2] = i + 2;
			}

			// Clearing first keeps the old triangles from pointing past a shorter new vertex
			// array.
			_mesh.Clear();
			_mesh.vertices = vertices;
			_mesh.uv = uvs;
			_mesh.triangles = triangles;
			_mesh.RecalculateBounds();
		}

		private static class Uniforms
		{
			internal static readonly int _Color = Shader.PropertyToID("_Color");
			internal static readonly int _Length = Shader.PropertyToID("_Length");
		}
	}
}
