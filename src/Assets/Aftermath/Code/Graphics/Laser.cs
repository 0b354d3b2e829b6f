/*
 * Drives a LineRenderer with a private material built from the Laser shader. Each LateUpdate, also
 * in edit mode, it pushes the texture, color, fade-in distance and the object's world position to
 * that material.
 */
using UnityEngine;

namespace Assets.Aftermath.Code.Graphics
{
	[ExecuteInEditMode]
	[RequireComponent(typeof(LineRenderer))]
	public class Laser : MonoBehaviour
	{
		[SerializeField]
		private Texture2D _laserTexture;

		[SerializeField]
		private Color _laserColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		[SerializeField]
		private float _fadeInDistance = 2.0f;

		private LineRenderer _lineRenderer;
		private Material _material;

		public Color Color { get { return _laserColor; } set { _laserColor = value; } }

		private void OnEnable()
		{
			_lineRenderer = GetComponent<LineRenderer>();

			// The material is created only once, and re-enabling reuses it. HideAndDontSave keeps
			// it out of the hierarchy and out of saved scenes.
			if (!_material)
			{
				_material = new Material(Resources.Load<Shader>("Shaders/Laser"));
				_material.hideFlags = HideFlags.HideAndDontSave;
				_lineRenderer.sharedMaterial = _material;
			}
		}

		private void OnDestroy()
		{
			if (_material)
			{
				if (_lineRenderer)
				{
					_lineRenderer.sharedMaterial = null;
				}

				// This component owns the material, so the LineRenderer's reference to it is
				// cleared before it is destroyed.
				Destroy(_material);
				_material = null;
			}
		}

		private void LateUpdate()
		{
			_material.SetTexture(Uniforms._MainTex, _laserTexture);
			_material.SetColor(Uniforms._Color, _laserColor);
			_material.SetFloat(Uniforms._FadeInDistance, _fadeInDistance);
			// transform.position is passed as a Vector4 with w set to 0.
			_material.SetVector(Uniforms._Origin, transform.position);
		}

		private static class Uniforms
		{
			internal static readonly int _MainTex = Shader.PropertyToID("_MainTex");
			internal static readonly int _Color = Shader.PropertyToID("_Color");
			internal static readonly int _FadeInDistance = Shader.PropertyToID("_FadeInDistance");
			internal static readonly int _Origin = Shader.PropertyToID("_Origin");
		}
	}
}
