/*
 * Pooled view of a thrown grenade, keyed by a string prefab id. The Factory looks up the prefab
 * for that id and instantiates a copy. The Pool hands these copies out. On despawn it detaches the
 * view, restores its local transform and calls Reset, so the next user gets a neutral grenade.
 * While a grenade is live, callers set its settings, show a countdown with SetCountDownSeconds and
 * choose the ally or enemy look with SetAllyView; Reset undoes all of these visual changes.
 */
using System.Collections.Generic;
using Aftermath.Client.Core.Utilities;
using Aftermath.Client.GamePlay.Views.Grenades;
using Aftermath.Client.Views.Effects;
using Aftermath.Common.Utils;
using UnityEngine;
using Zenject;
using Text = UnityEngine.UI.Text;

namespace Aftermath.Client.GamePlay.Views
{
    public sealed class GrenadeView : EntityView
    {
        /// <summary>
        /// Builds a grenade from the prefab the provider returns for the given id; the result is
        /// cast with as, so the provider entry has to be a GrenadeView.
        /// </summary>
        public sealed class Factory : IFactory<string, GrenadeView>
        {
            private readonly IProvider<string, IEntityView> _grenadePrefabProvider;

            public Factory(IProvider<string, IEntityView> grenadePrefabProvider)
            {
                _grenadePrefabProvider = grenadePrefabProvider;
            }

            public GrenadeView Create(string param)
            {
                return Object.Instantiate(_grenadePrefabProvider.Get(param) as GrenadeView);
            }
        }

        public sealed class Pool : MonoParameterPool<string, GrenadeView>
        {
            public Pool(IFactory<string, GrenadeView> factory, int startSize, List<string> parameters) : base(factory, startSize, parameters)
            {
            }

            /// <summary>
            /// SetParent(null) comes first, so the local values below are applied with no parent
            /// left over from the previous use.
            /// </summary>
            protected override void OnDespawn(GrenadeView poolObject)
            {
                base.OnDespawn(poolObject);
                poolObject.Transform.SetParent(null);
                poolObject.Transform.localScale = Vector3.one;
                poolObject.Transform.localPosition = Vector3.zero;
                poolObject.Transform.localRotation = Quaternion.identity;
                poolObject.Reset();
            }
        }

        public uint OwnerId { get; set; }
        
        /// <summary>
        /// Grenade settings stored on the view; nothing in this class reads them.
        /// </summary>
        public bool GrenadeContactExplosingMode { get; set; }
        public float GrenadeExplosingTime { get; set; }
        public bool GrenadeExplosingDamageMode { get; set; }
        public float GrenadeExplosingRadius { get; set; }
        public uint GrenadeExplosingMinDamage { get; set; }
        public uint GrenadeExplosingMaxDamage  { get; set; }
        
        public bool GrenadeBarrierMode { get; set; }
        public float GrenadeBarrierDamageReduction { get; set; }
        public float GrenadeBarrierLifetime { get; set; }
        
        public bool GrenadeHealMode  { get; set; }
        public float GrenadeHealStrenght { get; set; }
        public float GrenadeHealLifetime { get; set; }
        
        [SerializeField] private GameObject _ui;
        [SerializeField] private GameObject _timerUi;
        [SerializeField] private Text _countDownLabel;
        [SerializeField] private GameObject _ally;
        [SerializeField] private GameObject _enemy;
        [SerializeField] private Effect _allyEffect;
        [SerializeField] private Effect _enemyEffect;
        
        private GrenadeDamageExplosingRadiusView _damageExplosingRadiusView;
        private Renderer[] _cachedRenderers;

        /// <summary>
        /// Found lazily among the children, inactive ones included, then cached; Reset depends on
        /// it, so the prefab hierarchy must contain one.
        /// </summary>
        public GrenadeDamageExplosingRadiusView GrenadeDamageExplosingRadiusView => _damageExplosingRadiusView ?? (_damageExplosingRadiusView = GetComponentInChildren<GrenadeDamageExplosingRadiusView>(true));

        private void Awake()
        {
            // Inactive renderers are included so Reset can re-enable every renderer, even those on
            // children that are hidden now.
            _cachedRenderers = GetComponentsInChildren<Renderer>(true);
        }
        
        /// <summary>
        /// Shows the timer panel and writes the text exactly as given; the panel stays visible
        /// until Reset hides it.
        /// </summary>
        public void SetCountDownSeconds(string seconds)
        {
            _timerUi.SetActive(true);
            _countDownLabel.text = seconds;
        }

        /// <summary>
        /// Leaves exactly one of the ally and enemy objects active and plays the matching effect;
        /// the other effect is not stopped here.
        /// </summary>
        public void SetAllyView(bool isAlly)
        {
            _ally.SetActive(isAlly);
            _enemy.SetActive(!isAlly);
            
            if (isAlly)
            {
                _allyEffect.Play();
            }
            else
            {
                _enemyEffect.Play();
            }
        }

        /// <summary>
        /// Returns the view to its pooled state: timer hidden, both side objects active, radius
        /// view hidden, both effects stopped and every cached renderer enabled.
        /// </summary>
        public void Reset()
        {
            _timerUi.SetActive(false);
            _ally.SetActive(true);
            _enemy.SetActive(true);
            GrenadeDamageExplosingRadiusView.gameObject.SetActive(false);
            _allyEffect.Stop();
            _enemyEffect.Stop();

            for (var i = 0; i < _cachedRenderers.Length; i++)
            {
                _cachedRenderers[i].enabled = true;
            }
        }
    }
}
