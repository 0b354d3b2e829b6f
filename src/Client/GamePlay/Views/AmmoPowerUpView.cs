/*
 * Drives an ammo pickup's visuals through two states. SpawnAmmo starts the idle effect and
 * schedules the transparency animation, particle burst and teleportation after their own
 * serialized delays. PickUpAmmo stops all of these and plays the pickup effect. The three spawn
 * parts are optional and are skipped when unassigned, while both ammo effects must be assigned.
 */
using Aftermath.Client.Views.Effects;
using Assets.Aftermath.Code.Graphics;
using UnityEngine;

namespace Aftermath.Client.GamePlay.Views
{
    public sealed class AmmoPowerUpView : EntityView
    {
        [SerializeField] private Effect _spawnedAmmoEffect;
        [SerializeField] private VertexStreamAnimation _spawnTransparencyAnimation;
        [SerializeField] private float _transparencyAnimationDelay;
        [SerializeField] private ParticleSystem _spawnParticleSystem;
        [SerializeField] private float _particleSystemDelay;
        [SerializeField] private Teleportation _spawnTeleportation;
        [SerializeField] private float _teleportationDelay;
        [SerializeField] private Effect _pickedAmmoEffect;

        private bool _isFirstSpawn = true;


        /// <summary>
        /// Invoked by name from SpawnAmmo, so renaming these three methods breaks the delayed calls
        /// without a compile error.
        /// </summary>
        private void PlaySpawnTransparencyAnimation()
        {
            _spawnTransparencyAnimation.Play();
        }

        private void PlaySpawnParticleSystem()
        {
            _spawnParticleSystem.Play();
        }

        private void PlaySpawnTeleportation()
        {
            _spawnTeleportation.Play();
        }

        private void Awake()
        {
            // The idle effect stays off until the first SpawnAmmo.
            _spawnedAmmoEffect.Stop();
        }

        public void SpawnAmmo()
        {
            _spawnedAmmoEffect.Play();
            if (_spawnTransparencyAnimation)
            {
                // Play followed by Pause holds the animation paused until the delayed call plays
                // it.
                _spawnTransparencyAnimation.Play();
                _spawnTransparencyAnimation.Pause();
                Invoke("PlaySpawnTransparencyAnimation", _transparencyAnimationDelay);
            }

            if (_spawnParticleSystem)
            {
                Invoke("PlaySpawnParticleSystem", _particleSystemDelay);
            }

            if (_spawnTeleportation)
            {
                Invoke("PlaySpawnTeleportation", _teleportationDelay);
            }

            _pickedAmmoEffect.Stop();
        }

        public void PickUpAmmo()
        {
            // Repeated pickups while the pickup effect is still playing do nothing.
            if (_pickedAmmoEffect.IsPlaying == false)
            {
                _spawnedAmmoEffect.Stop();
                if (_spawnTransparencyAnimation)
                {
                    _spawnTransparencyAnimation.Stop();
                }

                if (_spawnParticleSystem)
                {
                    _spawnParticleSystem.Stop();
                }

                if (_spawnTeleportation)
                {
                    _spawnTeleportation.Stop();
                }

                _pickedAmmoEffect.Play();
            }
        }
    }
}
