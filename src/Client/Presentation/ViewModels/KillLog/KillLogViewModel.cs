/*
 * Shows kill messages as a bounded list, newest first, adding them one at a time. Append queues
 * incoming messages. A new entry is inserted only after the previous entry's view reports that it
 * is shown. When the list is at MaxMsgCount, the oldest entry is marked Outdated instead, and
 * nothing is added until its view reports that it is hidden. Hidden entries are unsubscribed,
 * removed and returned to the pool, and each show or hide retries the queue.
 */
using System.Collections.Generic;
using Aftermath.Client.GamePlay.Presentation.KillLog;
using Aftermath.Client.Models;
using Aftermath.Client.Presentation.Factories.KillLog;
using Aftermath.IoC.View;
using Aftermath.ClientConfigs.KillLog;
using UnityWeld.Binding;
using ModestTree;

namespace Aftermath.Client.Presentation.ViewModels.KillLog
{
    [Binding]
    public sealed class KillLogViewModel : ViewModel<EmptyModel>
    {
        /// <summary>
        /// Set while a freshly inserted entry waits for its view's show callback; it blocks further
        /// insertions until then.
        /// </summary>
        private bool _dequeuingLocked;

        private readonly KillLogPresentationConfig _killLogPresentationConfig;
        private readonly KillLogMsgViewModelPool _killLogMsgViewModelPool;
        private readonly UnityWeld.Binding.ObservableList<IKillLogMsgViewModel> _killLogMsgViewModels = new UnityWeld.Binding.ObservableList<IKillLogMsgViewModel>();
        private readonly Queue<KillLogMsg> _queue = new Queue<KillLogMsg>();

        [Binding] public ICollection<IKillLogMsgViewModel> KillLogMsgViewModels => _killLogMsgViewModels;

        public KillLogViewModel(KillLogPresentationConfig killLogPresentationConfig,
            KillLogMsgViewModelPool killLogMsgViewModelPool)
        {
            _killLogPresentationConfig = killLogPresentationConfig;
            _killLogMsgViewModelPool = killLogMsgViewModelPool;
        }

        public void Append(List<KillLogMsg> messages)
        {
            messages.ForEach(i => _queue.Enqueue(i));
            TryDequeueOneMessage();
        }

        private void TryDequeueOneMessage()
        {
            if (_dequeuingLocked)
            {
                return;
            }

            if (_queue.Count > 0)
            {
                var maxMsgCount = _killLogPresentationConfig.MaxMsgCount;
                // Entries are inserted at index 0, so the last item is the oldest. With
                // MaxMsgCount 3 and three entries, the oldest is marked Outdated and nothing is
                // dequeued until its view hides and the count drops to 2.
                if (_killLogMsgViewModels.Count >= maxMsgCount)
                {
                    _killLogMsgViewModels[_killLogMsgViewModels.Count - 1].Outdated =
                        true;
                }
                else
                {
                    _dequeuingLocked = true;
                    _killLogMsgViewModels.Insert(0, CreateViewModel(_queue.Dequeue()));
                }
            }
        }

        private IKillLogMsgViewModel CreateViewModel(KillLogMsg model)
        {
            // Spawned by the message's runtime type so that the cast in the view model's
            // UpdateModel matches.
            IKillLogMsgViewModel viewModel = _killLogMsgViewModelPool.Spawn(model.GetType());
            viewModel.UpdateModel(model);
            // Pooled instances can carry Outdated from an earlier use, so it is cleared.
            viewModel.Outdated = false;
            viewModel.OnViewShowAction += OnKillLogMsgViewShow;
            viewModel.OnViewHideAction += OnKillLogMsgViewHide;
            return viewModel;
        }

        private void OnKillLogMsgViewShow(IKillLogMsgViewModel viewModel)
        {
            _dequeuingLocked = false;
            TryDequeueOneMessage();
        }

        private void OnKillLogMsgViewHide(IKillLogMsgViewModel viewModel)
        {
            // CreateViewModel subscribes again on every spawn, so the handlers must be removed
            // here or a reused instance would call them twice.
            viewModel.OnViewShowAction -= OnKillLogMsgViewShow;
            viewModel.OnViewHideAction -= OnKillLogMsgViewHide;
            _killLogMsgViewModels.Remove(viewModel);
            _killLogMsgViewModelPool.Despawn(viewModel);
            TryDequeueOneMessage();
        }

        protected override void Dispose()
        {
            // Only live entries need unsubscribing, because despawned ones were already
            // unsubscribed on hide.
            _killLogMsgViewModels.ForEach(i =>
            {
                i.OnViewShowAction -= OnKillLogMsgViewShow;
                i.OnViewHideAction -= OnKillLogMsgViewHide;
            });
            base.Dispose();
        }
    }
}
