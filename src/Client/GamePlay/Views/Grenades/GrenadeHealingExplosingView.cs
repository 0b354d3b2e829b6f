/*
 * Short-lived healing burst effect that returns itself to its pool once its effect finishes. The
 * Factory picks the high or low quality prefab from the grenade config by the current VFX quality.
 * It parents every copy under one group object that it creates. Play shows only the ally or the
 * enemy effect. A coroutine then waits until that effect stops playing and despawns the view into
 * the pool passed to Play.
 */
using System.Collections;
using Aftermath.Client.Views.Effects;
using Aftermath.ClientConfigs;
using Aftermath.Common.Utils;
using Aftermath.Graphics;
using UnityEngine;
using Zenject;

namespace Aftermath.Client.GamePlay.Views.Grenades
{
    public class GrenadeHealingExplosingView : MonoBehaviour
    {
        public class Factory : IFactory<GrenadeHealingExplosingView>
        {
            private readonly Transform _group;
            private readonly IProvider<VfxQualityType> _vfxQualityProvider;
            private readonly GrenadesConfig _grenadesConfig;
            
            public Factory(IProvider<VfxQualityType> vfxQualityProvider, GrenadesConfig grenadesConfig)
            {
                _vfxQualityProvider = vfxQualityProvider;
                _grenadesConfig = grenadesConfig;
                // One group object per factory instance, created when the factory is constructed.
                _group = new GameObject("GrenadeHealingExplosings").transform;
            }
            
            public GrenadeHealingExplosingView Create()
            {
                // Only VfxQualityType.Hight selects the high quality prefab; every other quality
                // value uses the low one.
                GrenadeHealingExplosingView prefab = _vfxQualityProvider.Get() == VfxQualityType.Hight
                    ? _grenadesConfig.HighQualityGrenadeConfig.GrenadeHealingExplosingView
                    : _grenadesConfig.LowQualityGrenadeConfig.GrenadeHealingExplosingView;
                return Instantiate(prefab, _group);
            }
        }
        
        public class Pool : MonoMemoryPool<GrenadeHealingExplosingView> { }
        
        [SerializeField] private Effect _allyEffect;
        [SerializeField] private Effect _enemyEffect;

        private Effect _playingEffect;
        private Pool _pool;
        private Coroutine _coroutine;

        private void Awake()
        {
            _allyEffect.Stop();
            _enemyEffect.Stop();
        }

        /// <summary>
        /// The pool is passed on every call because WaitToEndEffect later despawns into it.
        /// </summary>
        public void Play(bool isAlly, Pool pool)
        {
            _pool = pool;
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
            
            
            // A second Play before the effect ends cancels the pending wait, so the view is
            // despawned once, not twice.
            if (_coroutine != null)
            {
                StopCoroutine(_coroutine);
                _coroutine = null;
            }

            _coroutine = StartCoroutine(WaitToEndEffect());
        }
        
        private IEnumerator WaitToEndEffect()
        {
            // IsPlaying is first read 0.1 s after Play, then polled once per frame until it turns
            // false.
            yield return new WaitForSeconds(0.1f);
            
            while(_playingEffect.IsPlaying)
            {
                yield return null;
            }

            _playingEffect = null;
            _pool.Despawn(this);
        }
    }
}
