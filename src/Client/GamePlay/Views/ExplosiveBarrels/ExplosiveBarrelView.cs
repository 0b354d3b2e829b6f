/*
 * Shows an explosive barrel's state. SpawnBarrel shows the intact model and enables the collider.
 * BlowUpBarrel hides both and plays the high- or low-quality explosion according to the given
 * quality. SetBarrelHealth tints the HP renderer's emission from a gradient and turns the low-HP
 * effect on or off against the threshold set through SetLowHpEffectThreshold. Awake hides the
 * barrel, so it stays invisible until SpawnBarrel is called.
 */
using Aftermath.Client.GamePlay.Views.Aiming;
using Aftermath.Client.GamePlay.Views.DamageViews;
using Aftermath.Client.Views.Effects;
using Aftermath.Graphics;
using UnityEngine;
using Zenject;

namespace Aftermath.Client.GamePlay.Views.ExplosiveBarrels
{
    [RequireComponent(typeof(Collider))]
    public sealed class ExplosiveBarrelView : EntityView, IAimable, IDamageNumberTarget
    {
        [SerializeField]
        private GameObject _aliveBarrelGameObject;

        [SerializeField]
        private Effect _hightQualityExplodeEffect;
        
        [SerializeField]
        private Effect _lowQualityExplodeEffect;
        
        [SerializeField]
        private Effect _lowHpEffect;

        [SerializeField]
        private Gradient _hpColor;

        [SerializeField]
        private MeshRenderer _hpRenderer;

        [SerializeField]
        private Transform _damageRadiusView;

        [SerializeField]
        private Effect _burningEffect;

        private float _lowHpEffectTreshold;
        private Collider _collider;
        
        /// <summary>
        /// Starts at -1 so the first SetBarrelHealth call with a progress from 0 to 1 always passes
        /// the change check.
        /// </summary>
        private float _oldHealt = -1f;
        private CrosshairView _crosshair;

        /// <summary>
        /// The scale is the diameter, so a radius of 3 gives a scale of (6, 6, 6).
        /// </summary>
        public void SetDamageRadius(float damageRadius)
        {
            var damageRadiusView = damageRadius * 2f;
            _damageRadiusView.localScale = new Vector3(damageRadiusView, damageRadiusView, damageRadiusView);
        }

        public void SetLowHpEffectThreshold(float threshold)
        {
            _lowHpEffectTreshold = threshold;
        }

        public void SetBarrelHealth(float healthProgress)
        {
            // Changes smaller than 0.01 are dropped, so 0.505 after 0.5 leaves the effect and the
            // material as they are.
            if (Mathf.Abs(_oldHealt - healthProgress) < 0.01)
                return;
            
            _oldHealt = healthProgress;
            
            // The check is inclusive: with a threshold of 0.25, a progress of exactly 0.25 starts
            // the low-HP effect.
            if (healthProgress <= _lowHpEffectTreshold)
            {
                if (!_lowHpEffect.IsPlaying)
                    _lowHpEffect.Play();
            }
            else
            {
                if (_lowHpEffect.IsPlaying)
                    _lowHpEffect.Stop();
            }
            
            // Reading renderer.material gives this renderer its own material instance, so the tint
            // does not reach other barrels that share the asset.
            _hpRenderer.material.SetColor(Shader.PropertyToID("_EmissionColor"), _hpColor.Evaluate(healthProgress));
        }

        public void SpawnBarrel()
        {
            _aliveBarrelGameObject.SetActive(true);
            _collider.enabled = true;
        }

        public void BlowUpBarrel(VfxQualityType qualityType)
        {
            HideAliveBarrel();
            if (qualityType == VfxQualityType.Hight)
                _hightQualityExplodeEffect.Play();
            else
                _lowQualityExplodeEffect.Play();
        }

        private void Awake()
        {
            _collider = GetComponent<Collider>();
            // The collider has to be fetched first because HideAliveBarrel disables it.
            HideAliveBarrel();
        }

        /// <summary>
        /// Also stops the low-HP and burning effects so neither keeps playing on a hidden barrel.
        /// </summary>
        private void HideAliveBarrel()
        {
            _aliveBarrelGameObject.SetActive(false);
            _collider.enabled = false;
            _lowHpEffect.Stop();
            StopBurningStatus();
        }

        public void PlayBurningStatus()
        {
            if (!_burningEffect.IsPlaying)
            {
                _burningEffect.Play();
            }
        }

        public void StopBurningStatus()
        {
            if (_burningEffect.IsPlaying)
            {
                _burningEffect.Stop();
            }
        }

        public void ToggleHighlight(bool isHighlighted)
        {
        }
    }
}
