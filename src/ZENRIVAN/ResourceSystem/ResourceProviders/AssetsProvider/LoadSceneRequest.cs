/*
 * A base for scene loads that holds the scene key, the referrer, the scene load mode and a
 * response that takes no result; a subclass runs the load in ProcessRequest and ends it with
 * Complete or Fail, each of which calls Response only when Finish accepts the end.
 */
using System;
using ZENRIVAN.ResourceSystem.Common;
using ZENRIVAN.ResourceSystem.Infrastructure;
using UnityEngine.SceneManagement;

namespace ZENRIVAN.ResourceSystem.ResourceProviders.AssetsProvider
{
    /// <summary>
    /// Load of a scene by key for a reference owner.
    /// </summary>
    public abstract class LoadSceneRequest : ResourceRequest
    {
        protected LoadSceneRequest(string sceneKey, IReferrer referrer, LoadSceneMode loadSceneMode, OnResponse response,
            OnProgress onProgress, RequestPriority priority, LoadMode loadMode)
            : base(onProgress, priority, loadMode)
        {
            SceneKey = sceneKey;
            Referrer = referrer;
            LoadSceneMode = loadSceneMode;
            Response = response;
        }

        public string SceneKey { get; private set; }
        public IReferrer Referrer { get; private set; }
        public LoadSceneMode LoadSceneMode { get; private set; }
        public OnResponse Response { get; private set; }

        /// <summary>
        /// Response gets no argument, since a scene load hands back no object.
        /// </summary>
        protected void Complete()
        {
            if (Finish(null))
                Response.Call();
        }

        protected void Fail(Exception exception)
        {
            if (Finish(exception))
                Response.Call(exception);
        }
    }
}
