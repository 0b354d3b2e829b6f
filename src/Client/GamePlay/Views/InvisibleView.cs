/*
 * Fades a character into and out of invisibility by swapping its renderers' materials through a
 * MaterialVariants component. SetInvisibility records the requested state and starts one of two
 * coroutines, stopping the opposite one. Each coroutine switches to the "Transition" variant,
 * steps transparency along _transitionTransparency once per frame, then settles on a final look.
 * Allies end on the see-through "InvisibleView" variant with their avatar UI shown. Enemies end
 * with their active child renderers and avatar UI switched off. Both variants are rebuilt on every
 * state change and weapon change, drawing on a small pool of pre-made materials and falling back
 * to copies.
 */
using Assets.Aftermath.Code.Graphics;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Aftermath.Client.Views.Effects;
using Aftermath.Client.Views.UI;

namespace Aftermath.Client.GamePlay.Views
{
    [RequireComponent(typeof(CharacterGameplayViewController))]
    [RequireComponent(typeof(AvatarView))]
    public sealed class InvisibleView : MonoBehaviour
    {
        /// <summary>
        /// Threshold map handed to every transition material that TransitionConstructor builds.
        /// </summary>
        [SerializeField] private Texture _transparentTresholdMap;
        /// <summary>
        /// Maps elapsed time to transparency. The coroutines walk it forward to hide and backward
        /// to reveal, so its start and end times bound both fades.
        /// </summary>
        [SerializeField] private AnimationCurve _transitionTransparency = new AnimationCurve(new[] {new Keyframe(0, 0), new Keyframe(1, 1)} );
        [SerializeField] private GameObject _becomeInvisibleFxPrefab;
        [SerializeField] private GameObject _becomeVisibleFxPrefab;
        /// <summary>
        /// Fresnel strength and power are applied to allies only; enemy transitions use strength 0
        /// and power 1 with the enemy colour.
        /// </summary>
        [SerializeField] private float _freshnelStrengh = 1f;
        [SerializeField] private float _freshnelPower = 1f;
        /// <summary>
        /// The alpha of this colour also becomes the transparency of the finished InvisibleView
        /// materials.
        /// </summary>
        [SerializeField] private Color _allyInviseColor;
        [SerializeField] private Color _enemyInviseColor;
        [SerializeField] private Effect _enterToInvisibilityEffect;
        [SerializeField] private Effect _exitFromInvisibilityEffect;
        /// <summary>
        /// Split evenly between the two shaders, and an odd size drops one: 8 gives 4 of each, 7
        /// gives 3 of each.
        /// </summary>
        [SerializeField] private int _localMaterialPoolSize = 8;

        /// <summary>
        /// Static, so all instances share the shaders; Awake looks them up again only while they
        /// compare as null.
        /// </summary>
        private static Shader _colorMappedOpaqueShader;
        private static Shader _invisibilityTransitionShader;

        private CharacterGameplayViewController _characterGameplayViewController;
        private AvatarView _avatarView;
        private bool _isVfxActive = false;
        private bool _isAllyVfx = false;
        private bool _isPlayer = false;
        /// <summary>
        /// Starts at 1 and is rewritten every frame by whichever transition runs. The next
        /// transition derives its curve time from it.
        /// </summary>
        private float _transparencyValue = 1;
        /// <summary>
        /// Keyed by prefab, holding one inactive child instance per effect prefab that is reused on
        /// every play.
        /// </summary>
        private Dictionary<GameObject, GameObject> _cachedEffects = new Dictionary<GameObject, GameObject>();
        /// <summary>
        /// Has entries only for objects that have at least one ParticleSystem on the root or a
        /// direct child.
        /// </summary>
        private Dictionary<GameObject, List<ParticleSystem>> _cachedParticleSystems = new Dictionary<GameObject, List<ParticleSystem>>();
        /// <summary>
        /// Consumed by GetMaterialFromPool, and nothing in this class puts materials back. Once a
        /// shader's entries are used up, the constructors fall back to copies.
        /// </summary>
        private List<Material> _materialPool = new List<Material>();
        private MaterialVariants _materialVariants;
        /// <summary>
        /// Non-null while the matching coroutine runs. Each coroutine clears its own handle when it
        /// finishes, and EnableVfx and DisableVfx check these handles so a second copy is not
        /// started.
        /// </summary>
        private Coroutine _transitionFromInvisibility;
        private Coroutine _transitionToInvisibility;

        #region Interface

        /// <summary>
        /// Only state changes act; a repeated call with the same isEnabled returns early. isAlly is
        /// captured on enable only, so a reveal keeps the ally or enemy style chosen when hiding
        /// began. isPlayer is refreshed in both cases.
        /// </summary>
        public void SetInvisibility(bool isEnabled, bool isAlly, bool isPlayer)
        {
            if (isEnabled)
            {
                if (_isVfxActive)
                    return;

                _isVfxActive = true;
                _isAllyVfx = isAlly;
                _isPlayer = isPlayer;

                EnableVfx();
            }
            else
            {
                if (!_isVfxActive)
                    return;

                _isVfxActive = false;
                _isPlayer = isPlayer;

                DisableVfx();
            }
        }

        #endregion

        #region Incapsulation

        /// <summary>
        /// Registers both variant constructors and pre-instantiates both effect prefabs. Playing an
        /// effect later then only activates a cached object.
        /// </summary>
        private void Awake()
        {
            if (!_invisibilityTransitionShader)
            {
                _invisibilityTransitionShader = Resources.Load<Shader>("Shaders/InvisibilityTransition");
            }

            if (!_colorMappedOpaqueShader)
            {
                _colorMappedOpaqueShader = Shader.Find(MaterialUtils.UberShader._COLOR_MAPPED_OPAQUE);
            }

            _avatarView = GetComponent<AvatarView>();
            _characterGameplayViewController = GetComponent<CharacterGameplayViewController>();
            // Lets a weapon swap while invisible rebuild the variants for the new renderers.
            _characterGameplayViewController.OnWeaponSchemeChanged += OnWeaponChanged;

            _materialVariants = gameObject.GetComponent<MaterialVariants>();
            if (!_materialVariants)
            {
                _materialVariants = gameObject.AddComponent<MaterialVariants>();
            }

            _materialVariants.OnCachesUpdated += OnMaterialVariantsCachesUpdated;
            // These names are the ones the coroutines later pass to SwitchMaterialVariant.
            _materialVariants.UpdateMaterialVariant("InvisibleView", MaterialVariantConstructor);
            _materialVariants.UpdateMaterialVariant("Transition", TransitionConstructor);

            CacheParticleSystems(CacheEffect(_becomeInvisibleFxPrefab));
            CacheParticleSystems(CacheEffect(_becomeVisibleFxPrefab));
            FillMaterialPool();
        }

        private void OnDestroy()
        {
            if (_materialVariants)
            {
                _materialVariants.OnCachesUpdated -= OnMaterialVariantsCachesUpdated;
            }

            if (_characterGameplayViewController != null)
            {
                _characterGameplayViewController.OnWeaponSchemeChanged -= OnWeaponChanged;
            }
        }

        /// <summary>
        /// Calls EnableVfx again. If no hide is running, this also replays
        /// TransitionToInvisibility, which plays the effect once more and reapplies the final look,
        /// starting its fade from the stored _transparencyValue.
        /// </summary>
        private void OnWeaponChanged()
        {
            if (_isVfxActive)
            {
                EnableVfx();
            }
        }

        /// <summary>
        /// Collects ParticleSystems on the root and its direct children only; deeper descendants
        /// are not searched. A root that is already cached is skipped.
        /// </summary>
        private void CacheParticleSystems(GameObject rootObject)
        {
            if (!rootObject)
                return;

            if (_cachedParticleSystems.TryGetValue(rootObject, out var _))
                return;

            List<ParticleSystem> systems = null;
            var rootSystem = rootObject.GetComponent<ParticleSystem>();

            if (rootSystem)
            {
                systems = new List<ParticleSystem> { rootSystem };
            }

            var objectTransform = rootObject.transform;
            int childen = objectTransform.childCount;
            for (int i = 0; i < childen; i++)
            {
                Transform childTransform = objectTransform.GetChild(i);
                var childSystem = childTransform.GetComponent<ParticleSystem>();
                if (childSystem)
                {
                    if (systems == null)
                    {
                        systems = new List<ParticleSystem>();
                    }

                    systems.Add(childSystem);
                }
            }

            if (systems != null)
            {
                _cachedParticleSystems.Add(rootObject, systems);
            }
        }

        /// <summary>
        /// Plays the systems recorded by CacheParticleSystems. For an object without an entry,
        /// nothing is played here.
        /// </summary>
        private void PlayParticleSystems(GameObject rootObject)
        {
            if (_cachedParticleSystems.TryGetValue(rootObject, out var systems))
            {
                int count = systems?.Count ?? 0;
                for (int i = 0; i < count; i++)
                {
                    systems[i].Play();
                }
            }
        }

        /// <summary>
        /// Instantiates the prefab once at this object's position, parents it here and leaves it
        /// inactive. Later calls return the same instance, and a missing prefab returns null.
        /// </summary>
        private GameObject CacheEffect(GameObject prefab)
        {
            if (!prefab)
                return null;

            GameObject effectObjectInstance = null;
            if (!_cachedEffects.TryGetValue(prefab, out effectObjectInstance))
            {
                effectObjectInstance = Instantiate(prefab, transform.position, Quaternion.identity);
                effectObjectInstance.transform.SetParent(transform);
                _cachedEffects.Add(prefab, effectObjectInstance);
                effectObjectInstance.SetActive(false);
            }
            return effectObjectInstance;
        }

        /// <summary>
        /// Activates the cached instance and plays its particle systems. A prefab that was never
        /// cached yields null, and no effect is shown.
        /// </summary>
        private GameObject PlayEffect(GameObject prefab)
        {
            if (!prefab)
                return null;

            if (_cachedEffects.TryGetValue(prefab, out var effectObjectInstance))
            {
                effectObjectInstance.SetActive(true);
                PlayParticleSystems(effectObjectInstance);
            }
            return effectObjectInstance;
        }

        private void FillMaterialPool()
        {
            int half = _localMaterialPoolSize / 2;
            for (int i = 0; i < half; i++)
            {
                _materialPool.Add(new Material(_colorMappedOpaqueShader));
                _materialPool.Add(new Material(_invisibilityTransitionShader));
            }
        }

        /// <summary>
        /// Searches linearly for the first pooled material with a matching shader and removes it so
        /// no two slots share it. It returns null when none match, and the constructors then make a
        /// copy instead.
        /// </summary>
        private Material GetMaterialFromPool(Shader shader)
        {
            int count = _materialPool.Count;
            for (int i = 0; i < count; i++)
            {
                if (_materialPool[i].shader == shader)
                {
                    var material = _materialPool[i];
                    _materialPool.RemoveAt(i);
                    return material;
                }
            }
            return null;
        }

        /// <summary>
        /// Builds the InvisibleView variant one renderer slot at a time. A slot whose shader
        /// matches a pooled shader reuses that material with the source's properties copied in.
        /// Otherwise the source is instantiated, and only uber materials get fresnel and
        /// transparency; both paths use the ally colour and its alpha.
        /// </summary>
        private Material[] MaterialVariantConstructor(Renderer renderer)
        {
            var sharedMaterials = renderer.sharedMaterials;
            int count = sharedMaterials.Length;
            var newMaterials = new Material[count];

            for (int i = 0; i < sharedMaterials.Length; i++)
            {
                newMaterials[i] = GetMaterialFromPool(sharedMaterials[i].shader);
                if (newMaterials[i])
                {
                    MaterialUtils.CopyProperties(sharedMaterials[i], newMaterials[i]);
                    MaterialUtils.EnableFresnel(newMaterials[i], true);
                    MaterialUtils.SetFresnel(newMaterials[i], _freshnelStrengh, _freshnelPower, _allyInviseColor);
                    MaterialUtils.EnableTransparency(newMaterials[i], true);
                    MaterialUtils.SetTransparency(newMaterials[i], _allyInviseColor.a);
                }
                else
                {
                    newMaterials[i] = Instantiate(sharedMaterials[i]);
                    if (MaterialUtils.IsUberMaterial(sharedMaterials[i]))
                    {
                        MaterialUtils.EnableFresnel(newMaterials[i], true);
                        MaterialUtils.SetFresnel(newMaterials[i], _freshnelStrengh, _freshnelPower, _allyInviseColor);
                        MaterialUtils.EnableTransparency(newMaterials[i], true);
                        MaterialUtils.SetTransparency(newMaterials[i], _allyInviseColor.a);
                    }
                }
            }
            return newMaterials;
        }

        /// <summary>
        /// Builds the Transition variant. Uber materials move onto the transition shader, using a
        /// pooled material if one is left and a new one otherwise, with transparency, the threshold
        /// map and fresnel enabled. Other slots become plain copies of the source.
        /// </summary>
        private Material[] TransitionConstructor(Renderer renderer)
        {
            var sharedMaterials = renderer.sharedMaterials;
            int count = sharedMaterials.Length;
            var newMaterials = new Material[count];
            for (int i = 0; i < sharedMaterials.Length; i++)
            {
                if (MaterialUtils.IsUberMaterial(sharedMaterials[i]))
                {
                    newMaterials[i] = GetMaterialFromPool(_invisibilityTransitionShader);
                }

                if (newMaterials[i])
                {
                    MaterialUtils.CopyProperties(sharedMaterials[i], newMaterials[i]);
                    MaterialUtils.EnableTransparency(newMaterials[i], true);
                    MaterialUtils.SetTransparencyTresholdMap(newMaterials[i], _transparentTresholdMap);
                    MaterialUtils.EnableFresnel(newMaterials[i], true);
                }
                else
                {
                    newMaterials[i] = Instantiate(sharedMaterials[i]);
                    if (MaterialUtils.IsUberMaterial(newMaterials[i]))
                    {
                        newMaterials[i] = new Material(_invisibilityTransitionShader);

                        MaterialUtils.CopyProperties(sharedMaterials[i], newMaterials[i]);
                        MaterialUtils.EnableTransparency(newMaterials[i], true);
                        MaterialUtils.SetTransparencyTresholdMap(newMaterials[i], _transparentTresholdMap);
                        MaterialUtils.EnableFresnel(newMaterials[i], true);
                    }
                }
            }
            return newMaterials;
        }

        /// <summary>
        /// Keeps an invisible enemy's renderers disabled after each cache update reported by
        /// MaterialVariants.
        /// </summary>
        private void OnMaterialVariantsCachesUpdated()
        {
            if (_isVfxActive && !_isAllyVfx)
            {
                EnableChildrenRenderers(false);
            }
        }

        /// <summary>
        /// Rebuilds both variants to match the current renderers, then starts hiding unless a hide
        /// is already running, and cancels any reveal in progress. A cancelled reveal leaves
        /// _transparencyValue where it stopped, ready for the new fade.
        /// </summary>
        private void EnableVfx()
        {
            _materialVariants.UpdateMaterialVariant("InvisibleView", MaterialVariantConstructor);
            _materialVariants.UpdateMaterialVariant("Transition", TransitionConstructor);

            if (_transitionToInvisibility == null)
            {
                _transitionToInvisibility = StartCoroutine(TransitionToInvisibility());
            }
            if (_transitionFromInvisibility != null)
            {
                StopCoroutine(_transitionFromInvisibility);
                _transitionFromInvisibility = null;
            }
        }

        private IEnumerator TransitionToInvisibility()
        {
            void InitializeAllyTransition(Renderer renderer, Material material)
            {
                MaterialUtils.SetFresnel(material, _freshnelStrengh, _freshnelPower, _allyInviseColor);
                MaterialUtils.SetTransparency(material, 1);
            }

            void InitializeEnemyTransition(Renderer renderer, Material material)
            {
                MaterialUtils.SetFresnel(material, 0f, 1f, _enemyInviseColor);
                MaterialUtils.SetTransparency(material, 1);
            }

            var effectObject = PlayEffect(_becomeInvisibleFxPrefab);
            _enterToInvisibilityEffect.Play();

            // Ally and enemy both start from the Transition variant at transparency 1; only the
            // fresnel differs, and enemies get zero strength.
            _materialVariants.SwitchMaterialVariant("Transition");
            if (_isAllyVfx)
            {
                _materialVariants.ForEachCurrentMaterial(InitializeAllyTransition);
            }
            else
            {
                _materialVariants.ForEachCurrentMaterial(InitializeEnemyTransition);
            }

            float start = _transitionTransparency.GetStartTime();
            float end = _transitionTransparency.GetEndTime();
            float time = 0f;
            // The start time comes from the current _transparencyValue rather than the curve
            // start, so hiding after an interrupted reveal continues from the value reached. For
            // example, if the curve ends at 1 and time resolves to 0.3, the loop runs for roughly
            // 0.7 s of frames.
            _transitionTransparency.FindAnimationTime(_transparencyValue, out time);

            void UpdateTransition(Renderer renderer, Material material)
            {
                MaterialUtils.SetTransparency(material, _transparencyValue);
            }
            var waitForEndOfFrame = new WaitForEndOfFrame();

            // After each end-of-frame wait, time advances by Time.deltaTime and the evaluated
            // value is pushed to every current material. The loop exits on the first step past the
            // end time.
            while (time <= end)
            {
                yield return waitForEndOfFrame;
                time += Time.deltaTime;
                _transparencyValue = _transitionTransparency.Evaluate(time);

                _materialVariants.ForEachCurrentMaterial(UpdateTransition);
            }

            if (_isAllyVfx)
            {
                _materialVariants.SwitchMaterialVariant("InvisibleView");
                _avatarView.AvatarUi.gameObject.SetActive(true);
            }
            else
            {
                if (effectObject)
                {
                    effectObject.SetActive(false);
                }
                // This runs after the effect object has been deactivated. GetComponentsInChildren
                // skips inactive objects, so the effect's own renderers are left as they are.
                EnableChildrenRenderers(false);
                _avatarView.AvatarUi.gameObject.SetActive(false);
            }

            // The fill and shadow calls are skipped when no rendering pipeline is active.
            if (RenderingPipeline.ActiveRenderingPipeline)
            {
                RenderingPipeline.ActiveRenderingPipeline.EnableFill(gameObject, _isPlayer);
                RenderingPipeline.ActiveRenderingPipeline.EnableShadows(gameObject, false);
            }

            if (effectObject)
            {
                effectObject.SetActive(false);
            }

            _transitionToInvisibility = null;
        }

        private IEnumerator TransitionFromInvisibility()
        {
            void InitializeAllyTransition(Renderer renderer, Material material)
            {
                MaterialUtils.SetFresnel(material, _freshnelStrengh, _freshnelPower, _allyInviseColor);
                MaterialUtils.SetTransparency(material, 0);
            }

            void InitializeEnemyTransition(Renderer renderer, Material material)
            {
                MaterialUtils.SetFresnel(material, 0f, 1f, _enemyInviseColor);
                MaterialUtils.SetTransparency(material, 0);
            }

            var effectObject = PlayEffect(_becomeVisibleFxPrefab);
            _exitFromInvisibilityEffect.Play();

            _materialVariants.SwitchMaterialVariant("Transition");
            if (_isAllyVfx)
            {
                _materialVariants.ForEachCurrentMaterial(InitializeAllyTransition);
            }
            else
            {
                _materialVariants.ForEachCurrentMaterial(InitializeEnemyTransition);
                // Enemy renderers must be switched back on before the fade can be seen. The reveal
                // effect is already active here, so its renderers are enabled too.
                EnableChildrenRenderers(true);
            }

            float start = _transitionTransparency.GetStartTime();
            float end = _transitionTransparency.GetEndTime();
            float time = 0f;
            _transitionTransparency.FindAnimationTime(_transparencyValue, out time);

            void UpdateTransition(Renderer renderer, Material material)
            {
                MaterialUtils.SetTransparency(material, _transparencyValue);
            }
            var waitForEndOfFrame = new WaitForEndOfFrame();

            // Walks the curve backward from the time matching _transparencyValue and stops once
            // time drops below the curve's start.
            while (time >= start)
            {
                yield return waitForEndOfFrame;
                time -= Time.deltaTime;
                _transparencyValue = _transitionTransparency.Evaluate(time);

                _materialVariants.ForEachCurrentMaterial(UpdateTransition);
            }

            // Ends on "Default" rather than either variant built here, and restores fill and
            // shadows for everyone regardless of _isPlayer.
            _materialVariants.SwitchMaterialVariant("Default");
            _avatarView.AvatarUi.gameObject.SetActive(true);

            if (RenderingPipeline.ActiveRenderingPipeline)
            {
                RenderingPipeline.ActiveRenderingPipeline.EnableFill(gameObject, true);
                RenderingPipeline.ActiveRenderingPipeline.EnableShadows(gameObject, true);
            }

            if (effectObject)
            {
                effectObject.SetActive(false);
            }

            _transitionFromInvisibility = null;
        }

        /// <summary>
        /// Mirrors EnableVfx: rebuilds the variants, cancels any hide in progress and starts a
        /// reveal unless one is already running.
        /// </summary>
        private void DisableVfx()
        {
            _materialVariants.UpdateMaterialVariant("InvisibleView", MaterialVariantConstructor);
            _materialVariants.UpdateMaterialVariant("Transition", TransitionConstructor);

            if (_transitionToInvisibility != null)
            {
                StopCoroutine(_transitionToInvisibility);
                _transitionToInvisibility = null;
            }
            if (_transitionFromInvisibility == null)
            {
                _transitionFromInvisibility = StartCoroutine(TransitionFromInvisibility());
            }
        }

        /// <summary>
        /// Called without includeInactive, so only renderers on active objects are affected,
        /// including this object's own renderers.
        /// </summary>
        private void EnableChildrenRenderers(bool flag)
        {
            var renderers = GetComponentsInChildren<Renderer>();
            for (int i = 0; i < renderers.Length; i++)
            {
                renderers[i].enabled = flag;
            }
        }

        #endregion
    }
}
