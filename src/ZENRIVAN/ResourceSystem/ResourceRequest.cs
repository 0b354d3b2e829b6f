using System;
using ZENRIVAN.ResourceSystem.Common;
using ZENRIVAN.ResourceSystem.Infrastructure;

namespace ZENRIVAN.ResourceSystem
{
    /// <summary>
    /// One load queued in a ResourceSystem: waiting, then in progress, then finished with success,
    /// an error or a cancel. Completed is raised once, when it finishes for any reason.
    /// </summary>
    public abstract class ResourceRequest
    {
        private RequestPriority _priority;
        private Exception _error;
        private bool _isCanceled;

        protected ResourceRequest(OnProgress onProgress, RequestPriority priority, LoadMode loadMode)
        {
            OnProgress = onProgress;
            _priority = priority;
            LoadMode = loadMode;
        }

        public virtual event Action Completed;
        public virtual event Action Canceled;
        public virtual event Action<RequestPriority> PriorityChanged;

        public virtual OnProgress OnProgress { get; set; }

        public LoadMode LoadMode { get; private set; }

        public virtual Exception Error
        {
            get { return _error; }
        }

        public virtual RequestPriority Priority
        {
            get { return _priority; }
            set
            {
                if (_priority == value)
                    return;

                _priority = value;
                var handler = PriorityChanged;
                if (handler != null)
                    handler(value);
            }
        }

        public virtual bool IsCanceled
        {
            get { return _isCanceled; }
        }

        public virtual bool IsInProgress { get; protected set; }

        public virtual bool IsFinished { get; protected set; }

        public virtual bool Success
        {
            get { return IsFinished && !IsCanceled && Error == null; }
        }

        public virtual bool HasErrors
        {
            get { return Error != null; }
        }

        /// <summary>
        /// Starts the work; the request calls Finish when it is done.
        /// </summary>
        public abstract void ProcessRequest();

        /// <summary>
        /// A finished request ignores Cancel. The response callback of a canceled request is never
        /// called.
        /// </summary>
        public virtual void Cancel()
        {
            if (IsFinished)
                return;

            _isCanceled = true;
            IsInProgress = false;
            IsFinished = true;

            var canceled = Canceled;
            if (canceled != null)
                canceled();

            var completed = Completed;
            if (completed != null)
                completed();
        }

        protected void ReportProgress(float progress)
        {
            var onProgress = OnProgress;
            if (onProgress != null)
                onProgress(progress);
        }

        /// <summary>
        /// Marks the request done; false when it had been canceled or finished before.
        /// </summary>
        protected bool Finish(Exception error)
        {
            if (IsFinished)
                return false;

            _error = error;
            IsInProgress = false;
            IsFinished = true;
            if (error == null)
                ReportProgress(1f);

            var completed = Completed;
            if (completed != null)
                completed();
            return true;
        }
    }
}
