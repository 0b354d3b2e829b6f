/*
 * Holds per-scene graphics presets plus shared behind-the-wall, overscreen and hit-flash settings
 * in one ScriptableObject asset. GetPreset looks a scene up by name. It uses the dictionary built
 * from GraphicsPresets in OnEnable when that dictionary exists, and a linear list search
 * otherwise. A scene with no entry receives a fresh default preset, which is appended to the
 * serialized list and, if the dictionary exists, to the dictionary as well. Later lookups then
 * return the same object, and the two collections stay in step.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Aftermath.Code.Graphics
{
	[CreateAssetMenu(fileName = "GraphicsSettings", menuName = "GraphicsSettings")]
	public class GraphicsSettings : ScriptableObject
	{
		/// <summary>
		/// Lookup index keyed by SceneName and rebuilt from GraphicsPresets on every OnEnable; it
		/// is null until then.
		/// </summary>
		private Dictionary<string, GraphicsPreset> _presetDictionary;

		public GraphicsPreset GetPreset(string sceneName)
		{
			GraphicsPreset item = null;

			if (_presetDictionary != null)
			{
				_presetDictionary.TryGetValue(sceneName, out item);
			}
			else
			{
				// Used when OnEnable has not run yet: a linear scan that returns the first preset
				// whose SceneName matches, or null.
				item = GraphicsPresets.Find(preset => preset.SceneName == sceneName);
			}

			if (item == null)
			{
				// DefaultPreset builds a new instance on each read, so renaming it here does not
				// alter any other preset.
				item = GraphicsPreset.DefaultPreset;
				item.SceneName = sceneName;
				GraphicsPresets.Add(item);

				if (_presetDictionary != null)
				{
					// Keeps the dictionary in step with the list; TryGetValue just found no entry
					// for this key, so Add cannot collide.
					_presetDictionary.Add(item.SceneName, item);
				}
			}

			return item;
		}

		private void OnEnable()
		{
			_presetDictionary = new Dictionary<string, GraphicsPreset>();
			// Dictionary.Add throws if two presets share a SceneName, so scene names in the list
			// must be unique.
			GraphicsPresets.ForEach(item => _presetDictionary.Add(item.SceneName, item));
		}
		
		[Serializable]
		public class GraphicsPreset
		{
			public string SceneName;

			/// <summary>
			/// Returns a newly built preset on every call, so callers may mutate it freely. Its
			/// fake-reflection culling mask covers only the layers named in
			/// FakeReflectionCameraLayers.
			/// </summary>
			public static GraphicsPreset DefaultPreset
			{
				get
				{
					return new GraphicsPreset
					{
						SceneName = string.Empty,
						TrueReflectionsIntensity = 1.0f,
						TrueReflectionsBlurPassCount = 0,
						FakeReflectionsIntensity = 1.0f,
						FakeReflectionsFloorLevel = 0.0f,
						FakeReflectionsCullingMask = LayerMask.GetMask(FakeReflectionCameraLayers),
						NormalBias = 0.0001f,
						DepthBias = 0.00001f,
						SlopeScaleBias = 0.01f,
						SlopeScalePower = 0.5f,
						ShadowColor = Color.black,
						AdaptiveShadow = 1.0f
					};
				}
			}

			public float TrueReflectionsIntensity;
			public int TrueReflectionsBlurPassCount;

			public float FakeReflectionsIntensity;
			public float FakeReflectionsFloorLevel;
			public int FakeReflectionsCullingMask;

			public float NormalBias;
			public float DepthBias;
			public float SlopeScaleBias;
			public float SlopeScalePower;
			public Color ShadowColor;

			public float AdaptiveShadow;
		}

		internal static readonly string[] FakeReflectionCameraLayers = { "FakeReflection" };

		[Serializable]
		public class BehindTheWallSettings
		{
			public Texture Texture;
			public Vector2 TextureScale = Vector2.one;

			public Color EnemyColor = Color.red;
			public Color AllyColor = Color.green;
			public Color WeaponColor = Color.yellow;

			public float OutlineWidth = 0.0025f;

			/// <summary>
			/// Empty by default, in which case IsShaderExcluded returns false for every shader.
			/// </summary>
			public Shader[] ExcludedShaders = new Shader[0];

			public bool IsShaderExcluded(Shader shader)
			{
				// Linear search that returns true when the given shader appears anywhere in
				// ExcludedShaders.
				return Array.FindIndex(ExcludedShaders, item => item == shader) != -1;
			}
		}

		[Serializable]
		public class OverscreenSettings
		{
			[Range(0.0f, 1.0f)]
			public float DamageBlendStart;
			[Range(0.0f, 1.0f)]
			public float DamageBlendEnd;
			[Range(0.0f, 1.0f)]
			public float DeathDoorBlendStart;
			[Range(0.0f, 1.0f)]
			public float DeathDoorBlendEnd;
			[Range(-1.0f, 1.0f)]
			public float DeathDoorInnerBrightness;
			[Range(-1.0f, 1.0f)]
			public float DeathDoorOuterBrightness;

			public Color DamageColor = Color.red;
			/// <summary>
			/// The default damage phase rises from 0 at time 0 to 1 at time 0.5 and falls back to 0
			/// at time 1.
			/// </summary>
			public AnimationCurve DamagePhase = new AnimationCurve(new Keyframe(0.0f, 0.0f), new Keyframe(0.5f, 1.0f), new Keyframe(1.0f, 0.0f));

			public Color DeathDoorColor = Color.red;
			[Range(0.0f, 10.0f)]
			public float DeathDoorInnerContrast = 1.0f;
			[Range(0.0f, 10.0f)]
			public float DeathDoorOuterContrast = 1.0f;

			public AnimationCurve DeathDoorStartPhase = new AnimationCurve(new Keyframe(0.0f, 0.0f), new Keyframe(1.0f, 1.0f));
			public AnimationCurve DeathDoorEndPhase = new AnimationCurve(new Keyframe(0.0f, 1.0f), new Keyframe(1.0f, 0.0f));
		}

		[Serializable]
		public class UnitHitFlashSettings
		{
			public Color AllyHitColor = Color.white;
			public Color EnemyHitColor = Color.white;
			public Color BarrelHitColor = Color.white;
			/// <summary>
			/// Both default phase curves peak at 1 at time 0.2 and return to 0 by time 0.4.
			/// </summary>
			public AnimationCurve HitColorPhase = new AnimationCurve(new Keyframe(0.0f, 0.0f), new Keyframe(0.2f, 1.0f), new Keyframe(0.4f, 0.0f));
			public AnimationCurve UnderFireColorPhase = new AnimationCurve(new Keyframe(0.0f, 0.0f), new Keyframe(0.2f, 1.0f), new Keyframe(0.4f, 0.0f));

			public bool IsOutlineWidthEffect = true;
			public float OutlineWidthModify = 1f;
			public bool IsHitEnemyByPlayerOnly = true;
			public bool IsHitEnemyFeedByPlayerOnly = true;
			public bool IsHitBarrelByPlayerOnly = true;
			public bool IsAllyHittable = true;
		}


		/// <summary>
		/// Serialized source of per-scene presets; GetPreset appends defaults here for unknown
		/// scenes.
		/// </summary>
		public List<GraphicsPreset> GraphicsPresets = new List<GraphicsPreset>();
		public BehindTheWallSettings BehindTheWall = new BehindTheWallSettings();
		public OverscreenSettings Overscreen = new OverscreenSettings();
		public UnitHitFlashSettings UnitHitFlash = new UnitHitFlashSettings();

		private Dictionary<string, Texture2D> _colorCorrectionLookupDictionary = new Dictionary<string, Texture2D>();
	}
}
