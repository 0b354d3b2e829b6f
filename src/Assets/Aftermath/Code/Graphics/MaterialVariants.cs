/*
 * Keeps named sets of material arrays for the renderers under this game object and swaps them in
 * and out. UpdateCaches collects the child renderers, and OnEnable also records their original
 * shared materials as the "Default" variant. UpdateMaterialVariant builds a named variant by
 * calling a caller-supplied constructor for each cached renderer that has no entry yet.
 * SwitchMaterialVariant applies a stored variant, or puts back the recorded defaults.
 * ForEachCurrentMaterial then walks the materials of the active variant.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Aftermath.Code.Graphics
{
    public class MaterialVariants : MonoBehaviour
    {
        #region Variables
        public const string DefaultMaterialVariantName = "Default";

        [SerializeField]
        private bool IgnoreEffectRenders = true;

        /// <summary>
        /// Raised at the end of every UpdateCaches call, after _cachedRenderers has been replaced.
        /// </summary>
        public event CachesUpdatedHandler OnCachesUpdated;
        public delegate void CachesUpdatedHandler();

        /// <summary>
        /// Maps a variant name to renderer/materials pairs. Each list is searched one entry at a
        /// time by renderer, and holds at most one entry per renderer.
        /// </summary>
        private readonly Dictionary<string, List<RenderMaterialKeyValue>> _materialVariants = new Dictionary<string, List<RenderMaterialKeyValue>>();
        /// <summary>
        /// Set only by a successful SwitchMaterialVariant. So when it is not "Default", it names a
        /// key that exists in _materialVariants.
        /// </summary>
        private string _currentMaterialVariantName = DefaultMaterialVariantName;
        private Renderer[] _cachedRenderers = new Renderer[0];
        #endregion

        #region Properties
        public string CurrentMaterialVariantName { get { return _currentMaterialVariantName; } }
        #endregion

        #region Public & Protected
        /// <summary>
        /// Returns the materials a renderer should use in a variant. Returning null leaves that
        /// renderer out of the variant.
        /// </summary>
        public delegate Material[] MaterialVariantConstructor(Renderer renderer);

        public void UpdateCaches()
        {
            if (!IgnoreEffectRenders)
            {
                _cachedRenderers = GetComponentsInChildren<Renderer>();
            }
            else
            {
                List<Renderer> renderersList = new List<Renderer>(GetComponentsInChildren<Renderer>());
                // Runs backwards so that RemoveAt does not shift entries that have not been
                // checked yet.
                for (int i = renderersList.Count-1; i >= 0; i--)
                {
                    Renderer render = renderersList[i];
                    if (render is LineRenderer || render is ParticleSystemRenderer || render.GetComponent<Laser>() || render.GetComponent<AssistedAimingCone>())
                        renderersList.RemoveAt(i);
                }
                _cachedRenderers = renderersList.ToArray();
            }
            if (OnCachesUpdated != null)
            OnCachesUpdated();
        }

        public void UpdateMaterialVariant(string materialVariantName, MaterialVariantConstructor materialVariantConstructor)
        {
            // Records the defaults first, so a later switch back to "Default" can restore any
            // renderer that this variant changes.
            var defaultMaterialVariant = UpdateDefaultMaterialVariant(ref _cachedRenderers);

            // get material variant to cache
            List<RenderMaterialKeyValue> materialVariant;
            if (!_materialVariants.TryGetValue(materialVariantName, out materialVariant))
            {
                materialVariant = new List<RenderMaterialKeyValue>();
                _materialVariants.Add(materialVariantName, materialVariant);
            }

            for (int i = 0; i < _cachedRenderers.Length; i++)
            {
                if (_cachedRenderers[i] == null)
                    continue;

                // if do not has this material variant
                Material[] materials = null;
                // Entries already stored are kept as they are, so calling again with the same name
                // only fills in renderers added since the last call. A renderer whose constructor
                // returned null is asked again next time.
                if (!TryGetMaterials(materialVariant, _cachedRenderers[i], out materials))
                {
                    materials = materialVariantConstructor(_cachedRenderers[i]);
                    if (materials != null)
                    {
                        materialVariant.Add(new RenderMaterialKeyValue(_cachedRenderers[i], materials));
                    }
                }
            }
        }

        public void SwitchMaterialVariant(string materialVariantName)
        {
            if (materialVariantName == CurrentMaterialVariantName)
                return;

            // Example: if renderer A started with [M1,M2] and "Red" stored [R1,R2], switching to
            // "Red" assigns [R1,R2]. Switching back to "Default" reassigns [M1,M2] as its shared
            // materials.
            var isDefaultMaterialVariant = materialVariantName == DefaultMaterialVariantName;

            List<RenderMaterialKeyValue> defaultMaterialVariant = null;
            if (isDefaultMaterialVariant)
            {
                // Cannot miss, because the early return above means the current name is not
                // "Default" here, so it is a key that was stored.
                defaultMaterialVariant = _materialVariants[CurrentMaterialVariantName];
            }

            // replace render materials
            List<RenderMaterialKeyValue> materialVariant;
            if (_materialVariants.TryGetValue(materialVariantName, out materialVariant))
            {
                for (int i = 0; i < materialVariant.Count; i++)
                {
                    var renderer = materialVariant[i].Key;
                    // Skips renderers that have been destroyed since they were recorded.
                    if (!renderer) continue;

                    var materials = materialVariant[i].Value;

                    if (isDefaultMaterialVariant)
                    {
                        // Only renderers the outgoing variant listed are reset. Renderers it did
                        // not list still hold their default materials.
                        if (ContainsRenderer(defaultMaterialVariant, renderer))
                        {
                            renderer.materials = new Material[0];
                            renderer.sharedMaterials = materials;
                        }
                    }
                    else
                    {
                        // Only renderers listed in the target variant are changed.
                        renderer.materials = materials;
                    }
                }
                _currentMaterialVariantName = materialVariantName;
            }
            else
            {
                // The current variant name stays unchanged when the target name is unknown.
                Debug.LogError("[MaterialVariants] SwitchMaterialVariant(" + materialVariantName + ") not found for game object " + gameObject.name);
            }
        }

        public void ForEachCurrentMaterial(Action<Renderer, Material> callback)
        {
            if (callback == null)
                return;
            
            List<RenderMaterialKeyValue> currentMaterialVariant;
            // Does nothing while "Default" is active, so the callback only ever sees materials
            // from a built variant.
            if (_currentMaterialVariantName != DefaultMaterialVariantName &&
                _materialVariants.TryGetValue(_currentMaterialVariantName, out currentMaterialVariant))
            {
                for (int i = 0; i < currentMaterialVariant.Count; ++i)
                {
                    var key = currentMaterialVariant[i].Key;
                    if (!key) continue;

                    var materials = currentMaterialVariant[i].Value;

                    // for each material
                    for (int j = 0, l = materials.Length; j < l; ++j)
                    {
                        callback(key, materials[j]);
                    }
                }
            }
        }
        #endregion

        #region Private
        private List<RenderMaterialKeyValue> UpdateDefaultMaterialVariant(ref Renderer[] renderers)
        {
            // get material variant to cache
            List<RenderMaterialKeyValue> materialVariant;
            // Creates the "Default" list on first use. Later calls only add renderers not yet
            // recorded, so the first snapshot taken for each renderer is kept.
            if (!_materialVariants.TryGetValue(DefaultMaterialVariantName, out materialVariant))
            {
                materialVariant = new List<RenderMaterialKeyValue>();
                _materialVariants.Add(DefaultMaterialVariantName, materialVariant);
            }

            for (int i = 0; i < renderers.Length; i++)
            {
                // if do not has this material variant
                Material[] materials;
                if (!TryGetMaterials(materialVariant, renderers[i], out materials))
                {
                    if (renderers[i] == null)
                        continue;

                    var defaultSharedMaterials = renderers[i].sharedMaterials;
                    var len = defaultSharedMaterials.Length;

                    // Stores its own copy of the shared-material array, independent of the array
                    // read from the renderer.
                    materials = new Material[len];
                    for (int j = 0; j < len; ++j)
                    {
                        materials[j] = defaultSharedMaterials[j];
                    }

                    materialVariant.Add(new RenderMaterialKeyValue(renderers[i], materials));
                }
            }

            return materialVariant;
        }

        private bool TryGetMaterials(List<RenderMaterialKeyValue> variants, Renderer key, out Material[] materials)
        {
            for (int i = 0; i < variants.Count; ++i)
            {
                // Matches on Unity object equality and returns the first entry found.
                if (variants[i].Key == key)
                {
                    materials = variants[i].Value;
                    return true;
                }
            }
            materials = null;
            return false;
        }

        private bool ContainsRenderer(List<RenderMaterialKeyValue> variants, Renderer key)
        {
            for (int i = 0; i < variants.Count; ++i)
            {
                if (variants[i].Key == key)
                {
                    return true;
                }
            }
            return false;
        }
        #endregion

        #region MonoBehaviour
        void OnEnable()
        {
            // Runs on each enable, so the renderer cache and default snapshot pick up children
            // that were added while disabled.
            UpdateCaches();
            UpdateDefaultMaterialVariant(ref _cachedRenderers);
        }
        #endregion
    }
}
