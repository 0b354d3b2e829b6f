/*
 * Sends asset, batch and scene loads to a main provider first. When the main provider's response
 * carries errors, the same request is rerun on a default provider, and that result goes straight
 * to the caller. Synchronous lookups try main, then default, and treat a thrown exception as a
 * miss. Unload calls go to both providers and discard exceptions from each. The returned request
 * objects live in closure variables that the fallback attempt updates, so a handle already given
 * to the caller can end up describing the default provider's request.
 */
using System;
using System.Collections.Generic;
using ZENRIVAN.ResourceSystem.Common;
using ZENRIVAN.ResourceSystem.Infrastructure;
using ZENRIVAN.ResourceSystem.ResourceProviders.AssetsProvider;
using UnityEngine.SceneManagement;

namespace ZENRIVAN.ResourceSystem.DefaultImplementations {
    public class FallbackAssetProvider : AssetsProviderWithMemoryCache {
        /// <summary>
        /// Tried first for every load and lookup.
        /// </summary>
        public AssetsProviderWithMemoryCache MainAssetsProvider { get; private set; }
        /// <summary>
        /// Used only after the main provider reports an error, or for lookups returns nothing or
        /// throws.
        /// </summary>
        public AssetsProviderWithMemoryCache DefaultAssetsProvider { get; private set; }

        public override LoadAssetRequest<TAssetType> LoadAsset<TAssetType>(string assetKey, IReferrer referrer, OnResponse<TAssetType> onResponse, OnProgress onProgress = null, RequestPriority priority = RequestPriority.Primary, ReferenceInfo forceReferenceInfo = null, LoadMode loadMode = LoadMode.Normal) {
            // Shared by both attempts so the caller gets one wrapper; it stays null until the
            // first LoadAsset call returns.
            LoadAssetRequestWrapper<TAssetType> requestWrapper = null;
            Action<AssetsProviderWithMemoryCache, OnResponse<TAssetType>> processRequest = (provider, onLoadResponse) => {
                try {
                    // The snapshot detects a fallback that ran during the call below. Main fails
                    // synchronously: the nested default attempt sees null, creates the wrapper
                    // around the default request, and the outer attempt then finds requestWrapper
                    // set but unequal to its null snapshot, so the main request is not put in.
                    // Main fails later: the wrapper already holds the main request, equals the
                    // nested snapshot, and gets the default request via SetInnerRequest.
                    var wrapperBeforeLoad = requestWrapper;
                    var request = provider.LoadAsset(assetKey, referrer, onLoadResponse, onProgress, priority, forceReferenceInfo, loadMode);
                    if (requestWrapper == null)
                        requestWrapper = new LoadAssetRequestWrapper<TAssetType>(request);
                    else if (requestWrapper == wrapperBeforeLoad)
                        requestWrapper.SetInnerRequest(request);
                }
                catch (Exception e) {
                    // A throw becomes an error response, so a throwing main provider still falls
                    // through to the default; a throw from the default goes to the caller's
                    // callback.
                    onLoadResponse.Call(e);
                }
            };

            // Only the main attempt gets this intermediate callback; the default attempt gets
            // onResponse directly, so there is no second fallback.
            processRequest.Invoke(MainAssetsProvider, mainProviderResponse => {
                if (mainProviderResponse.HasErrors)
                    processRequest.Invoke(DefaultAssetsProvider, onResponse);
                else
                    onResponse(mainProviderResponse);
            });

            // Null if both attempts threw before returning a request.
            return requestWrapper;
        }

        public override List<LoadAssetRequest<TAssetType>> LoadAssets<TAssetType>(List<string> assetKeys, IReferrer referrer, OnResponse onResponse, OnProgress onProgress = null, RequestPriority priority = RequestPriority.Primary, ReferenceInfo forceReferenceInfo = null, LoadMode loadMode = LoadMode.Normal) {
            var resultRequests = new List<LoadAssetRequest<TAssetType>>(assetKeys.Count);

            var processRequest = new Action<AssetsProviderWithMemoryCache, OnResponse>((provider, onLoadResponse) => {
                try {
                    // Clearing before each attempt means a later fallback empties the list the
                    // caller already holds and refills it with the default provider's requests.
                    resultRequests.Clear();
                    var requests = provider.LoadAssets<TAssetType>(assetKeys, referrer, onLoadResponse, onProgress, priority, forceReferenceInfo, loadMode);
                    // Skips adding when a synchronous fallback already filled the list during the
                    // call above, so main and default requests never sit side by side.
                    if (resultRequests.Count == 0)
                        resultRequests.AddRange(requests);
                }
                catch (Exception e) {
                    onLoadResponse.Call(e);
                }
            });

            processRequest.Invoke(MainAssetsProvider, mainProviderResponse => {
                if (mainProviderResponse.HasErrors)
                    processRequest.Invoke(DefaultAssetsProvider, onResponse);
                else
                    onResponse(mainProviderResponse);
            });

            return resultRequests;
        }

        public override bool IsInMemory(string assetKey) {
            Func<AssetsProviderWithMemoryCache, bool> isInMemory = provider => {
                try {
                    return provider.IsInMemory(assetKey);
                }
                catch {
                    return false;
                }
            };

            // An exception counts as not in memory; the default provider is asked only when main
            // answers false.
            return isInMemory(MainAssetsProvider) || isInMemory(DefaultAssetsProvider);
        }

        public override TAssetType GetAsset<TAssetType>(string assetKey, IReferrer referrer) {
            Func<AssetsProviderWithMemoryCache, TAssetType> getAsset = provider => {
                try {
                    return provider.GetAsset<TAssetType>(assetKey, referrer);
                }
                catch {
                    return default(TAssetType);
                }
            };

            // A null result or an exception from the main provider falls through to the default
            // provider.
            return getAsset(MainAssetsProvider) ?? getAsset(DefaultAssetsProvider);
        }

        public override LoadSceneRequest LoadScene(string sceneKey, IReferrer referrer, OnResponse onResponse, OnProgress onProgress = null, LoadSceneMode loadSceneMode = LoadSceneMode.Single, RequestPriority priority = RequestPriority.Primary, LoadMode loadMode = LoadMode.Normal) {
            Action<AssetsProviderWithMemoryCache, OnResponse> processRequest = (provider, onLoadResponse) => {
                try {
                    provider.LoadScene(sceneKey, referrer, onLoadResponse, onProgress, loadSceneMode, priority, loadMode);
                }
                catch (Exception e) {
                    onLoadResponse.Call(e);
                }
            };

            processRequest.Invoke(MainAssetsProvider, mainProviderResponse => {
                if (mainProviderResponse.HasErrors)
                    processRequest.Invoke(DefaultAssetsProvider, onResponse);
                else
                    onResponse(mainProviderResponse);
            });

            // No request handle is returned; the result reaches the caller only through
            // onResponse.
            return null;
        }

        /// <summary>
        /// Each provider is unloaded in its own try block, so a failure in main does not stop the
        /// default's unload; exceptions are dropped.
        /// </summary>
        public override void UnloadCurrentScene() {
            try {
                MainAssetsProvider.UnloadCurrentScene();
            }
            catch {
            }

            try {
                DefaultAssetsProvider.UnloadCurrentScene();
            }
            catch {
            }
        }

        /// <summary>
        /// Both providers get the same keys and reference info, each guarded separately.
        /// </summary>
        public override void Unload(List<string> assetKeys, ReferenceInfo referenceInfo) {
            try {
                MainAssetsProvider.Unload(assetKeys, referenceInfo);
            }
            catch {
            }

            try {
                DefaultAssetsProvider.Unload(assetKeys, referenceInfo);
            }
            catch {
            }
        }

        public override void UnloadUnused() {
            try {
                MainAssetsProvider.UnloadUnused();
            }
            catch {
            }

            try {
                DefaultAssetsProvider.UnloadUnused();
            }
            catch {
            }
        }
    }
}
