/*
 * Presents one scene load request and passes its work to an inner request: events, progress
 * callback, priority, error, state flags, ProcessRequest and Cancel all go through to it, and
 * SetInnerRequest can swap it. The scene key, referrer, scene mode, response and load mode reach
 * the base class only in the constructor. Each handler is added to the inner request current at
 * subscription time, so handlers stay with it after a swap. Writes to IsInProgress and IsFinished
 * are dropped because those values are read from the inner request.
 */
using ZENRIVAN.ResourceSystem.Common;
using System;
using UnityEngine.SceneManagement;

namespace ZENRIVAN.ResourceSystem.ResourceProviders.AssetsProvider
{
    public class LoadSceneRequestWrapper : LoadSceneRequest
	{
		/// <summary>
		/// The base class receives the inner request's values here only; members that are not
		/// overridden keep them after a swap.
		/// </summary>
		public LoadSceneRequestWrapper(LoadSceneRequest loadSceneRequest)
			: base(loadSceneRequest.SceneKey, loadSceneRequest.Referrer,
                   loadSceneRequest.LoadSceneMode, loadSceneRequest.Response,
                   loadSceneRequest.OnProgress, loadSceneRequest.Priority,
                   loadSceneRequest.LoadMode)
		{
            this.InnerRequest = loadSceneRequest;
		}

        public LoadSceneRequest InnerRequest
        {
            get;
            private set;
        }

        /// <summary>
        /// Handlers are added to whichever inner request is current, so remove them before swapping
        /// or they cannot be detached.
        /// </summary>
        public override event Action Completed
        {
            add { InnerRequest.Completed += value; }
            remove { InnerRequest.Completed -= value; }
        }

        public override event Action Canceled
        {
            add { InnerRequest.Canceled += value; }
            remove { InnerRequest.Canceled -= value; }
        }

        public override event Action<Infrastructure.RequestPriority> PriorityChanged
        {
            add { InnerRequest.PriorityChanged += value; }
            remove { InnerRequest.PriorityChanged -= value; }
        }

        public override Infrastructure.OnProgress OnProgress
        {
            get { return InnerRequest.OnProgress; }
            set { InnerRequest.OnProgress = value; }
        }

        public override Exception Error
        {
            get { return InnerRequest.Error; }
        }

        public override Infrastructure.RequestPriority Priority
        {
            get { return InnerRequest.Priority; }
            set { InnerRequest.Priority = value; }
        }

        public override bool IsCanceled
        {
            get { return InnerRequest.IsCanceled; }
        }

        /// <summary>
        /// The empty setter drops writes from the base class, leaving the inner request as the only
        /// source.
        /// </summary>
        public override bool IsInProgress
        {
            get { return InnerRequest.IsInProgress; }
            protected set { }
        }

        public override bool IsFinished
        {
            get { return InnerRequest.IsFinished; }
            protected set { }
        }

        public override bool Success
        {
            get { return InnerRequest.Success; }
        }

        public override bool HasErrors
        {
            get { return InnerRequest.HasErrors; }
        }

		public override void ProcessRequest() { 
			InnerRequest.ProcessRequest();
		}

		public override void Cancel() {
			InnerRequest.Cancel();
		}

		/// <summary>
		/// Only later forwarded calls use the new request; the earlier request keeps any event
		/// handlers it already has.
		/// </summary>
		public void SetInnerRequest(LoadSceneRequest loadSceneRequest) {
			InnerRequest = loadSceneRequest;
		}
	}
}
