/*
 * Derived providers implement loading and register results through AddToMemory with the reference
 * chosen by GetReferenceInfo. GetAsset serves later requests from memory and adds a reference to
 * the entry, Unload removes references, and UnloadUnused drops entries whose reference set is
 * empty. Every access to the cache dictionary locks on the dictionary itself. LoadAssets fans one
 * request out per key and joins their answers into one response.
 */
using System;
using System.Collections.Generic;
using ZENRIVAN.Common.Responses;
using ZENRIVAN.ResourceSystem.Common;
using ZENRIVAN.ResourceSystem.Infrastructure;
using UnityEngine.SceneManagement;

namespace ZENRIVAN.ResourceSystem.ResourceProviders.AssetsProvider
{
    /// <summary>
    /// Base of the asset providers: loaded assets stay in a memory cache by key together with the
    /// references held on them, and an asset with no reference left goes at UnloadUnused.
    /// </summary>
    public abstract class AssetsProviderWithMemoryCache : IResourceProvider
    {
        /// <summary>
        /// Keyed by asset key; each entry holds the asset once, together with the set of references
        /// on it.
        /// </summary>
        private readonly Dictionary<string, CachedAsset> _memoryCache = new Dictionary<string, CachedAsset>();

        public ResourceSystem ResourceSystem { get; private set; }

        public virtual void Initialize(ResourceSystem resourceSystem)
        {
            ResourceSystem = resourceSystem;
        }

        /// <summary>
        /// LoadAssets counts each onResponse call of this method as one finished asset, so each
        /// request is expected to answer once.
        /// </summary>
        public abstract LoadAssetRequest<TAssetType> LoadAsset<TAssetType>(string assetKey, IReferrer referrer, OnResponse<TAssetType> onResponse,
            OnProgress onProgress = null, RequestPriority priority = RequestPriority.Primary, ReferenceInfo forceReferenceInfo = null,
            LoadMode loadMode = LoadMode.Normal) where TAssetType : class;

        public abstract LoadSceneRequest LoadScene(string sceneKey, IReferrer referrer, OnResponse onResponse, OnProgress onProgress = null,
            LoadSceneMode loadSceneMode = LoadSceneMode.Single, RequestPriority priority = RequestPriority.Primary, LoadMode loadMode = LoadMode.Normal);

        public abstract void UnloadCurrentScene();

        /// <summary>
        /// One response when every asset is loaded, or with the first error.
        /// </summary>
        public virtual List<LoadAssetRequest<TAssetType>> LoadAssets<TAssetType>(List<string> assetKeys, IReferrer referrer, OnResponse onResponse,
            OnProgress onProgress = null, RequestPriority priority = RequestPriority.Primary, ReferenceInfo forceReferenceInfo = null,
            LoadMode loadMode = LoadMode.Normal) where TAssetType : class
        {
            var requests = new List<LoadAssetRequest<TAssetType>>(assetKeys.Count);
            // With no keys there is nothing to wait for, so the caller is answered at once and
            // gets an empty list.
            if (assetKeys.Count == 0)
            {
                onResponse.Call();
                return requests;
            }

            // left counts assets not yet answered; answered ensures the caller gets a single
            // response, either the first error or the final success.
            int left = assetKeys.Count;
            bool answered = false;
            // Holds each asset's last reported progress; the overall value is their mean, so three
            // assets at 1, 0.5 and 0 report 0.5.
            var progresses = new float[assetKeys.Count];
            for (int i = 0; i < assetKeys.Count; i++)
            {
                // A copy of the loop variable, so each closure writes its own slot rather than the
                // final value of i.
                int index = i;
                OnProgress assetProgress = null;
                // Without an overall progress callback, the per-asset callbacks stay null and no
                // progress is tracked.
                if (onProgress != null)
                {
                    assetProgress = progress =>
                    {
                        float total = 0f;
                        // Locked so that a sum never mixes with a slot being written by another
                        // asset's progress callback.
                        lock (progresses)
                        {
                            progresses[index] = progress;
                            foreach (var value in progresses)
                                total += value;
                        }
                        onProgress(total / progresses.Length);
                    };
                }

                requests.Add(LoadAsset<TAssetType>(assetKeys[i], referrer, response =>
                {
                    // After an error has been reported, later answers, whether successes or
                    // errors, are ignored.
                    if (answered)
                        return;

                    if (response.HasErrors)
                    {
                        answered = true;
                        onResponse.Call(response.Error);
                        return;
                    }

                    // For example, with two keys the second success brings left from 1 to 0 and
                    // answers the caller.
                    if (--left == 0)
                    {
                        answered = true;
                        onResponse.Call();
                    }
                }, assetProgress, priority, forceReferenceInfo, loadMode));
            }

            // The requests are returned at once, before any asset has loaded, one per key in key
            // order.
            return requests;
        }

        public virtual bool IsInMemory(string assetKey)
        {
            // True whenever an entry exists, even one with no references left, until UnloadUnused
            // removes it.
            lock (_memoryCache)
                return _memoryCache.ContainsKey(assetKey);
        }

        /// <summary>
        /// The asset from memory, with one more reference for the referrer; null when it is not
        /// loaded or of another type.
        /// </summary>
        public virtual TAssetType GetAsset<TAssetType>(string assetKey, IReferrer referrer) where TAssetType : class
        {
            lock (_memoryCache)
            {
                CachedAsset cachedAsset;
                if (!_memoryCache.TryGetValue(assetKey, out cachedAsset))
                    return null;

                // An asset of another type gives null and leaves the references unchanged.
                var asset = cachedAsset.Asset as TAssetType;
                if (asset != null)
                    cachedAsset.References.Add(GetReferenceInfo(referrer, null));
                return asset;
            }
        }

        /// <summary>
        /// Removes the reference from each asset; the assets stay in memory until UnloadUnused.
        /// </summary>
        public virtual void Unload(List<string> assetKeys, ReferenceInfo referenceInfo)
        {
            lock (_memoryCache)
            {
                foreach (var assetKey in assetKeys)
                {
                    CachedAsset cachedAsset;
                    // Unknown keys are skipped; to be removed, the info must equal the one that
                    // was added, with the same referrer and tag.
                    if (_memoryCache.TryGetValue(assetKey, out cachedAsset))
                        cachedAsset.References.Remove(referenceInfo);
                }
            }
        }

        public virtual void UnloadUnused()
        {
            // Keys are gathered first because a Dictionary can't be changed while it is being
            // enumerated.
            var unused = new List<string>();
            lock (_memoryCache)
            {
                foreach (var pair in _memoryCache)
                {
                    if (pair.Value.References.Count == 0)
                        unused.Add(pair.Key);
                }

                foreach (var assetKey in unused)
                    _memoryCache.Remove(assetKey);
            }
        }

        protected void AddToMemory(string assetKey, object asset, ReferenceInfo referenceInfo)
        {
            lock (_memoryCache)
            {
                CachedAsset cachedAsset;
                // If an asset is already cached under this key, it is kept and the new object is
                // not stored; only the reference is added.
                if (!_memoryCache.TryGetValue(assetKey, out cachedAsset))
                {
                    cachedAsset = new CachedAsset(asset);
                    _memoryCache.Add(assetKey, cachedAsset);
                }

                cachedAsset.References.Add(referenceInfo);
            }
        }

        protected static ReferenceInfo GetReferenceInfo(IReferrer referrer, ReferenceInfo forceReferenceInfo)
        {
            // A forced info wins, which lets callers choose a tag; otherwise the result is a
            // tagless reference for the referrer.
            return forceReferenceInfo ?? new ReferenceInfo(referrer);
        }

        /// <summary>
        /// An entry of the memory cache; the provider changes its reference set only while holding
        /// the _memoryCache lock.
        /// </summary>
        private class CachedAsset
        {
            public CachedAsset(object asset)
            {
                Asset = asset;
                References = new HashSet<ReferenceInfo>();
            }

            public object Asset { get; private set; }
            public HashSet<ReferenceInfo> References { get; private set; }
        }
    }
}
