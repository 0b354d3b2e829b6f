/*
 * A base for sub-asset loads that, unlike the asset and scene requests, stores no key or referrer,
 * only the response, so whatever locates the sub-asset is left to the subclass; ProcessRequest
 * does the load and Complete or Fail ends it.
 */
using System;
using ZENRIVAN.ResourceSystem.Common;
using ZENRIVAN.ResourceSystem.Infrastructure;

namespace ZENRIVAN.ResourceSystem.ResourceProviders.AssetsProvider
{
    /// <summary>
    /// Load of an asset held inside another one (a sprite of an atlas, a clip of a model...).
    /// </summary>
    public abstract class LoadSubAssetRequest<TResourceType> : ResourceRequest
        where TResourceType : class
    {
        protected LoadSubAssetRequest(OnResponse<TResourceType> response, OnProgress onProgress, RequestPriority priority, LoadMode loadMode)
            : base(onProgress, priority, loadMode)
        {
            Response = response;
        }

        public OnResponse<TResourceType> Response { get; private set; }
        public TResourceType Asset { get; private set; }

        protected void Complete(TResourceType asset)
        {
            // Asset is set before Finish is checked, so a canceled request can still hold the
            // object that arrived late.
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
