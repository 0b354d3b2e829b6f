/*
 * Shows invincibility by switching the character's renderers to a cloned "InvincibilityView"
 * material variant with transparency enabled, then pulsing that transparency over time. Play
 * refuses to run when it is already playing or when the current variant is not "Default".
 * Otherwise it records a start time from TimeManager and enables the variant. Stop switches back
 * to "Default". While playing, Update evaluates the curve at elapsed time and writes it into uber
 * materials, and weapon scheme changes rebuild and reapply the variant.
 */
using Aftermath.Client.Core.Utilities;
using Aftermath.Client.Views.UI;
using Assets.Aftermath.Code.Graphics;
using UnityEngine;

namespace Aftermath.Client.GamePlay.Views
{
	[RequireComponent(typeof(CharacterGameplayViewController))]
	public sealed class InvincibilityView : MonoBehaviour
	{
		/// <summary>
		/// A plain public field, not marked for injection; it must be assigned before Play is
		/// called.
		/// </summary>
		public ITimeManager TimeManager;

		/// <summary>
		/// Default keys go 0 at 0 s, 1 at 0.5 s and back to 0 at 1 s; what it returns past 1 s
		/// depends on the curve's wrap settings.
		/// </summary>
		[SerializeField]
		private AnimationCurve _transparencyLoop = new AnimationCurve
			(
				new Keyframe(0f, 0f),
				new Keyframe(0.5f, 1f),
				new Keyframe(1f, 0f)
			);

		private CharacterGameplayViewController _characterGameplayViewController;
		private MaterialVariants _materialVariants;

		private float _startTime;
		private float _transparency;

		public bool IsPlaying { get; private set; }

		public void Play()
		{
			if (IsPlaying)
			{
				return;
			}

			// Stays out of the way when another material variant is already active.
			if (_materialVariants.CurrentMaterialVariantName != "Default")
			{
				return;
			}

			IsPlaying = true;
			_startTime = TimeManager.RealTimeSinceStartup;
			// Materials start fully opaque until the first Update sets the curve value.
			_transparency = 1f;

			EnableVfx();
		}

		public void Stop()
		{
			if (!IsPlaying)
			{
				return;
			}

			IsPlaying = false;
			_startTime = 0f;

			DisableVfx();
		}

		private void Awake()
		{
			_characterGameplayViewController = GetComponent<CharacterGameplayViewController>();
			_characterGameplayViewController.OnWeaponSchemeChanged += OnWeaponChanged;

			// Adds MaterialVariants when the character has none.
			_materialVariants = gameObject.GetComponent<MaterialVariants>();
			if (!_materialVariants)
			{
				_materialVariants = gameObject.AddComponent<MaterialVariants>();
			}

			// Registered up front so the variant exists before the first Play.
			_materialVariants.UpdateMaterialVariant("InvincibilityView", MaterialVariantConstructor);
		}

		private void OnDestroy()
		{
			if (_characterGameplayViewController != null)
			{
				_characterGameplayViewController.OnWeaponSchemeChanged -= OnWeaponChanged;
			}
		}

		private void UpdateMaterialTransparency(Renderer r, Material m)
		{
			// Only uber materials are changed; any others keep their normal look.
			if (MaterialUtils.IsUberMaterial(m))
			{
				MaterialUtils.SetTransparency(m, _transparency);
			}
		}

		private void EnableMaterialTransparency(Renderer r, Material m)
		{
			if (MaterialUtils.IsUberMaterial(m))
			{
				MaterialUtils.EnableTransparency(m, true);
			}
		}

		private void Update()
		{
			if (IsPlaying)
			{
				// Example: started at 10.0 and now 10.25, so the curve is read at 0.25 s.
				_transparency = _transparencyLoop.Evaluate(TimeManager.RealTimeSinceStartup - _startTime);

				_materialVariants.ForEachCurrentMaterial(UpdateMaterialTransparency);
			}
		}

		private void OnWeaponChanged()
		{
			if (IsPlaying)
			{
				EnableVfx();
			}
		}

		/// <summary>
		/// Instantiate copies each shared material, so transparency edits affect only this
		/// character's renderers, not other users of the same asset.
		/// </summary>
		private Material[] MaterialVariantConstructor(Renderer renderer)
		{
			var original = renderer.sharedMaterials;
			int numMaterials = original.Length;
			var instances = new Material[numMaterials];

			for (int i = 0; i < numMaterials; ++i)
			{
				instances[i] = Instantiate(original[i]);
			}

			return instances;
		}

		private void EnableVfx()
		{
			// Rebuilt before switching so the clones match the renderers' current shared
			// materials.
			_materialVariants.UpdateMaterialVariant("InvincibilityView", MaterialVariantConstructor);
			_materialVariants.SwitchMaterialVariant("InvincibilityView");
			_materialVariants.ForEachCurrentMaterial(EnableMaterialTransparency);
		}

		private void DisableVfx()
		{
			_materialVariants.SwitchMaterialVariant("Default");
		}
	}
}
