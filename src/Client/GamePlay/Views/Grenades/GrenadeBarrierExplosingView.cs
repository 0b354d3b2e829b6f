/*
 * Pooled barrier explosion that plays either an ally or an enemy variant. Play stops and hides the
 * unused variant, then activates and plays the chosen one. It also restarts a coroutine that
 * despawns the view into the given pool once that effect stops playing. The Factory instantiates
 * the high- or low-quality prefab from the grenade config according to the VFX quality.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Aftermath.ClientConfigs;
using Aftermath.Common.Utils;
using Aftermath.Graphics;
using Aftermath.Client.Views.Effects;
using UnityEngine;
using Zenject;

namespace Aftermath.Client.GamePlay.Views.Grenades
{
    public class GrenadeBarrierExplosingView : MonoBehaviour
    {
        [SerializeField]
        private Effect _allyEffect;

        [SerializeField]
        private Effect _enemyEffect;

        private Effect _playingEffect;
        private Pool _pool;
        private Coroutine _coroutine;

        private void Awake()
        {
            // Stops both variants up front so neither plays before Play picks one.
            _allyEffect.Stop();
            _enemyEffect.Stop();
        }

        public void Play(bool isAlly, Pool pool)
        {
            _pool = pool;

            // Only the unused variant is hidden. The chosen one is reactivated below because an
            // earlier play may have hidden it.
            if (isAlly)
            {
                _playingEffect = _allyEffect;
                _enemyEffect.Stop();
                _enemyEffect.gameObject.SetActive(false);
            }
            else
            {
                _playingEffect = _enemyEffect;
                _allyEffect.Stop();
                _allyEffect.gameObject.SetActive(false);
            }

            _playingEffect.gameObject.SetActive(true);
            _playingEffect.Play();
            
            // A Play while a wait is still running restarts it, so only one coroutine despawns the
            // view.
            if (_coroutine != null)
            {
                StopCoroutine(_coroutine);
                _coroutine = null;
            }
            _coroutine = StartCoroutine(WaitToEndEffect());
        }

        private IEnumerator WaitToEndEffect()
        {
            // Polling starts only after 0.1 s, and then the loop checks IsPlaying once per frame.
            yield return new WaitForSeconds(0.1f);
            while (_playingEffect.IsPlaying)
            {
                yield return null;
            }

            // Cleared before despawning so a pooled view holds no reference to the last effect.
            _playingEffect = null;
            _pool.Despawn(this);
        }
        
        public class Factory : IFactory<GrenadeBarrierExplosingView>
        {
            private readonly Transform _group;
            private readonly IProvider<VfxQualityType> _vfxQualityProvider;
            private readonly GrenadesConfig _grenadesConfig;

            public Factory(GrenadesConfig grenadesConfig, IProvider<VfxQualityType> vfxQualityProvider)
            {
                _grenadesConfig = grenadesConfig;
                _vfxQualityProvider = vfxQualityProvider;
                _group = new GameObject("GrenadeBarrierExplosings").transform;
            }

            public GrenadeBarrierExplosingView Create()
            {
                // Quality is read only when an instance is created, so pooled instances keep the
                // quality they were made with.
                GrenadeBarrierExplosingView prefab = _vfxQualityProvider.Get() == VfxQualityType.Hight
                    ? _grenadesConfig.HighQualityGrenadeConfig.GrenadeBarrierExplosingView
                    : _grenadesConfig.LowQualityGrenadeConfig.GrenadeBarrierExplosingView;

                GrenadeBarrierExplosingView grenadeBarrierExplosing = UnityEngine.Object.Instantiate(prefab, _group);

                return grenadeBarrierExplosing;
            }
        }

        public class Pool : MonoMemoryPool<GrenadeBarrierExplosingView>
        {
        }
    }
}
