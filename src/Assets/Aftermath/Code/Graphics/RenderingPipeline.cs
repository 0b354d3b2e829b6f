using System.Collections.Generic;
using UnityEngine;

namespace Assets.Aftermath.Code.Graphics
{
	/// <summary>
	/// The scene's rendering setup. The enabled one is ActiveRenderingPipeline: it applies the
	/// chosen quality preset (and re-applies it whenever the preset changes), keeps the objects
	/// drawn through walls (masked sources) with their colours, the objects whose fill or shadows
	/// are switched off, and runs the hit flashes on the materials of hit objects.
	/// </summary>
	public class RenderingPipeline : MonoBehaviour
	{
		public enum ShadowsRenderingPath
		{
			WorldSpacePCF,
			DeferredSplitShadowCollection,
		}

		public enum ReflectionsRenderingPath
		{
			NoReflections,
			FakeReflections,
			FullReflections,
		}

		private class MaskedSource
		{
			public Color EmissiveColor;
			public Color DiffuseColor;
		}

		private class HitEffect
		{
			public Color Color;
			public float StartTime;
		}

		[SerializeField]
		private GraphicsSettings _graphicsSettings;

		[SerializeField]
		private GraphicsQualityDb _graphicsQualityDb;

		private readonly Dictionary<GameObject, MaskedSource> _maskedSources = new Dictionary<GameObject, MaskedSource>();
		private readonly HashSet<GameObject> _fillDisabled = new HashSet<GameObject>();
		private readonly HashSet<GameObject> _shadowsDisabled = new HashSet<GameObject>();
		private readonly Dictionary<GameObject, HitEffect> _hitEffects = new Dictionary<GameObject, HitEffect>();
		private readonly List<GameObject> _finishedHitEffects = new List<GameObject>();

		public static RenderingPipeline ActiveRenderingPipeline { get; private set; }

		public GraphicsSettings GraphicsSettings
		{
			get { return _graphicsSettings; }
			set { _graphicsSettings = value; }
		}

		public GraphicsQualityDb GraphicsQualityDb
		{
			get { return _graphicsQualityDb; }
			set
			{
				_graphicsQualityDb = value;
				ApplyQualityPreset();
			}
		}

		public int TextureSizeReduction { get; private set; }
		public AnisotropicFiltering AnisotropicFiltering { get; private set; }
		public int AntiAliasing { get; private set; }
		public bool ShadowsEnabled { get; private set; }
		public ShadowsRenderingPath CurrentShadowsRenderingPath { get; private set; }
		public int ShadowMapSize { get; private set; }
		public bool ReflectionsEnabled { get; private set; }
		public ReflectionsRenderingPath CurrentReflectionsRenderingPath { get; private set; }
		public int TrueReflectionMapResolution { get; private set; }
		public bool StencilFillingEnabled { get; private set; }
		public int AppliedQualityPresetIndex { get; private set; }

		private void OnEnable()
		{
			ActiveRenderingPipeline = this;
			AppliedQualityPresetIndex = -1;
			GraphicsQualityDb.OnQualityChanged += ApplyQualityPreset;
			ApplyQualityPreset();
		}

		private void OnDisable()
		{
			GraphicsQualityDb.OnQualityChanged -= ApplyQualityPreset;
			if (ActiveRenderingPipeline == this)
			{
				ActiveRenderingPipeline = null;
			}
		}

		/// <summary>
		/// Takes the tables of the current preset; nothing changes while the quality db can't
		/// describe a preset.
		/// </summary>
		private void ApplyQualityPreset()
		{
			if (_graphicsQualityDb == null || !_graphicsQualityDb.AreDefaultQualitiesManageable)
			{
				return;
			}

			var presetIndex = _graphicsQualityDb.QualityPresetIndex;
			var preset = _graphicsQualityDb.qualityPresets[presetIndex];

			var textures = _graphicsQualityDb.texturesQuality[Mathf.Clamp(preset.texturesQuality, 0, _graphicsQualityDb.texturesQuality.Length - 1)];
			TextureSizeReduction = textures.textureSizeReduction;
			AnisotropicFiltering = textures.anisotropicFiltering;

			var shaders = _graphicsQualityDb.shadersQuality[Mathf.Clamp(preset.shadersQuality, 0, _graphicsQualityDb.shadersQuality.Length - 1)];
			Shader.globalMaximumLOD = shaders.globalMaximumLOD;
			StencilFillingEnabled = shaders.stencilFillingEnabled;

			var shadows = _graphicsQualityDb.shadowsQuality[Mathf.Clamp(preset.shadowsQuality, 0, _graphicsQualityDb.shadowsQuality.Length - 1)];
			ShadowsEnabled = shadows.enabled;
			CurrentShadowsRenderingPath = shadows.shadowsRenderingPath;
			ShadowMapSize = shadows.shadowMapSize;

			var reflections = _graphicsQualityDb.reflectionsQuality[Mathf.Clamp(preset.lightFieldQuality, 0, _graphicsQualityDb.reflectionsQuality.Length - 1)];
			ReflectionsEnabled = reflections.enabled;
			CurrentReflectionsRenderingPath = reflections.enabled ? reflections.reflectionsRenderingPath : ReflectionsRenderingPath.NoReflections;
			TrueReflectionMapResolution = reflections.trueReflectionMapResolution;

			var presentation = _graphicsQualityDb.presentationQuality[Mathf.Clamp(preset.presentationQuality, 0, _graphicsQualityDb.presentationQuality.Length - 1)];
			AntiAliasing = presentation.antiAliasing;

			AppliedQualityPresetIndex = presetIndex;
		}

		/// <summary>
		/// The object is drawn through walls in the given colour; registering again replaces it.
		/// </summary>
		public void RegisterMaskedSource(GameObject source, Color emissiveColor)
		{
			MaskedSource maskedSource;
			if (!_maskedSources.TryGetValue(source, out maskedSource))
			{
				maskedSource = new MaskedSource {DiffuseColor = Color.white};
				_maskedSources.Add(source, maskedSource);
			}

			maskedSource.EmissiveColor = emissiveColor;
		}

		public void RemoveMaskedSource(GameObject source)
		{
			_maskedSources.Remove(source);
		}

		public bool IsMaskedSource(GameObject source)
		{
			return _maskedSources.ContainsKey(source);
		}

		/// <summary>
		/// False, and the colours left as they were, for an object that is not masked.
		/// </summary>
		public bool GetMaskedColors(GameObject source, out Color emissiveColor, out Color diffuseColor)
		{
			MaskedSource maskedSource;
			if (!_maskedSources.TryGetValue(source, out maskedSource))
			{
				emissiveColor = Color.white;
				diffuseColor = Color.white;
				return false;
			}

			emissiveColor = maskedSource.EmissiveColor;
			diffuseColor = maskedSource.DiffuseColor;
			return true;
		}

		/// <summary>
		/// Whether the object's silhouette is filled when seen through walls.
		/// </summary>
		public void EnableFill(GameObject source, bool enable)
		{
			if (enable)
				_fillDisabled.Remove(source);
			else
				_fillDisabled.Add(source);
		}

		public bool IsFillEnabled(GameObject source)
		{
			return !_fillDisabled.Contains(source);
		}

		/// <summary>
		/// Switches shadow casting of every renderer under the object.
		/// </summary>
		public void EnableShadows(GameObject source, bool enable)
		{
			if (enable)
				_shadowsDisabled.Remove(source);
			else
				_shadowsDisabled.Add(source);

			var renderers = source.GetComponentsInChildren<Renderer>();
			for (var i = 0; i < renderers.Length; ++i)
			{
				renderers[i].shadowCastingMode = enable ? UnityEngine.Rendering.ShadowCastingMode.On : UnityEngine.Rendering.ShadowCastingMode.Off;
			}
		}

		public bool AreShadowsEnabled(GameObject source)
		{
			return !_shadowsDisabled.Contains(source);
		}

		/// <summary>
		/// Flashes the hit object in the hit colour of its kind: allies and enemies are told apart
		/// by their masked colour, anything unmasked counts as a barrel. The "by player only"
		/// settings drop hits the local player did not make.
		/// </summary>
		public void StartDamageHitEffect(GameObject target, bool isOwnerPlayer)
		{
			if (_graphicsSettings == null || target == null)
			{
				return;
			}

			var settings = _graphicsSettings.UnitHitFlash;
			Color color;
			MaskedSource maskedSource;
			if (_maskedSources.TryGetValue(target, out maskedSource))
			{
				if (maskedSource.EmissiveColor == _graphicsSettings.BehindTheWall.AllyColor)
				{
					if (!settings.IsAllyHittable)
						return;
					color = settings.AllyHitColor;
				}
				else
				{
					if (settings.IsHitEnemyByPlayerOnly && !isOwnerPlayer)
						return;
					color = settings.EnemyHitColor;
				}
			}
			else
			{
				if (settings.IsHitBarrelByPlayerOnly && !isOwnerPlayer)
					return;
				color = settings.BarrelHitColor;
			}

			_hitEffects[target] = new HitEffect {Color = color, StartTime = Time.time};
			SetHitColor(target, color * settings.HitColorPhase.Evaluate(0.0f));
		}

		public bool IsHitEffectPlaying(GameObject target)
		{
			return _hitEffects.ContainsKey(target);
		}

		private void Update()
		{
			if (_hitEffects.Count == 0 || _graphicsSettings == null)
			{
				return;
			}

			var phase = _graphicsSettings.UnitHitFlash.HitColorPhase;
			var phaseEnd = phase.length > 0 ? phase[phase.length - 1].time : 0.0f;

			_finishedHitEffects.Clear();
			foreach (var pair in _hitEffects)
			{
				var elapsed = Time.time - pair.Value.StartTime;
				if (pair.Key == null || elapsed > phaseEnd)
				{
					_finishedHitEffects.Add(pair.Key);
					continue;
				}

				SetHitColor(pair.Key, pair.Value.Color * phase.Evaluate(elapsed));
			}

			for (var i = 0; i < _finishedHitEffects.Count; ++i)
			{
				var target = _finishedHitEffects[i];
				_hitEffects.Remove(target);
				if (target != null)
				{
					SetHitColor(target, Color.clear);
				}
			}
		}

		/// <summary>
		/// Set through property blocks, so the shared materials of other objects stay untouched.
		/// </summary>
		private static void SetHitColor(GameObject target, Color color)
		{
			var block = new MaterialPropertyBlock();
			var renderers = target.GetComponentsInChildren<Renderer>();
			for (var i = 0; i < renderers.Length; ++i)
			{
				renderers[i].GetPropertyBlock(block);
				block.SetColor(Uniforms._HitColor, color);
				renderers[i].SetPropertyBlock(block);
			}
		}

		private static class Uniforms
		{
			internal static readonly int _HitColor = Shader.PropertyToID("_HitColor");
		}
	}
}
