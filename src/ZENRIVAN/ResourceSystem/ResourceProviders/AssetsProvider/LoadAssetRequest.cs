using System;
using ZENRIVAN.ResourceSystem.Common;
using ZENRIVAN.ResourceSystem.Infrastructure;

namespace ZENRIVAN.ResourceSystem.ResourceProviders.AssetsProvider
{
    /// <summary>
    /// Load of one asset by key for a reference owner; the provider does the work in
    /// ProcessRequest and ends it with Complete or Fail.
    /// </summary>
    public abstract class LoadAssetRequest<TResourceType> : ResourceRequest
        where TResourceType : class
    {
        protected LoadAssetRequest(string assetKey, ReferenceInfo referenceInfo, OnResponse<TResourceType> response,
            OnProgress onProgress, RequestPriority priority, LoadMode loadMode)
            : base(onProgress, priority, loadMode)
        {
            AssetKey = assetKey;
            ReferenceInfo = referenceInfo;
            Response = response;
        }

        public string AssetKey { get; private set; }
        public ReferenceInfo ReferenceInfo { get; private set; }
        public OnResponse<TResourceType> Response { get; private set; }
        public TResourceType Asset { get; private set; }

        protected void Complete(TResourceType asset)
        {
            Asset = asset;
            if (Finish(null))
                Response.Call(asset);
        }

        protected void Fail(Exception exception)
        {
            if (Finish(exception))
                Response.Call(exception);
        }
    }
}
