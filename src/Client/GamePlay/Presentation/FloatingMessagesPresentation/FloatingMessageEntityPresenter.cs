/*
 * Shows floating messages over the avatar that owns them, at most one per update. Update collects
 * messages whose ids are above the last seen id. It drops those whose type was shown within its
 * suppression time and queues the rest. Then, if the minimum publishing interval has passed since
 * the last shown message, one queued message is published. Publishing records the time per type,
 * which feeds both checks. Create, Destroy and Dispose do nothing.
 */
using Aftermath.Client.GamePlay.Core;
using Aftermath.Client.GamePlay.Providers;
using Aftermath.Client.GamePlay.Views;
using Aftermath.Common.WorldState.FloatingMessages;
using System.Collections.Generic;
using Aftermath.Common.WorldState;
using Assets.Aftermath.Code.ClientConfigs;

namespace Aftermath.Client.GamePlay.Presentation.FloatingMessagesPresentation
{
    public sealed class FloatingMessageEntityPresenter : IEntityPresenter
    {
        private readonly FloatingMessagesPresentationConfig _floatingMessagesPresentationConfig;
        private readonly IFloatingMessageViewsProvider _floatingMessageViewsProvider;
        private readonly IViewsWorld _viewsWorld;
        /// <summary>
        /// Survives across updates, so queued messages wait for later intervals.
        /// </summary>
        private readonly Queue<FloatingMessage> _queue = new Queue<FloatingMessage>();
        /// <summary>
        /// Highest message id already seen. Entries at or below it are ignored for good, including
        /// ones that were suppressed.
        /// </summary>
        private uint _lastFloatingMessageId;
        private GameplayEventType? _lastPublishedMessageType;
        /// <summary>
        /// Raw state time of the last publish per type, scaled by 1/30 when read.
        /// </summary>
        private readonly Dictionary<GameplayEventType, int> _lastPublishingTime = new Dictionary<GameplayEventType, int>();

        public FloatingMessageEntityPresenter(
            FloatingMessagesPresentationConfig floatingMessagesPresentationConfig,
            IFloatingMessageViewsProvider floatingMessageViewsProvider,
            IViewsWorld viewsWorld)
        {
            _floatingMessagesPresentationConfig = floatingMessagesPresentationConfig;
            _floatingMessageViewsProvider = floatingMessageViewsProvider;
            _viewsWorld = viewsWorld;
        }

        /// <summary>
        /// A type never published reads as 0. A stored 300 reads as 10.0.
        /// </summary>
        private float GetLastPublishingTime(GameplayEventType type) => _lastPublishingTime.TryGetValue(type, out var time) ? time * 0.033333335f : 0;

        private float GetLastPublishingTime() => _lastPublishedMessageType.HasValue ? GetLastPublishingTime(_lastPublishedMessageType.Value) : 0;

        private void Publish(FloatingMessage floatingMessage, int time)
        {
            // A message with no owner, or whose owner has no registered AvatarView, is dropped
            // without recording a time.
            if (floatingMessage.Owner == null)
                return;

            var messageType = floatingMessage.Type;

            var ownerView = _viewsWorld.GetEntityView<AvatarView>(floatingMessage.Owner.Id);
            if (ownerView == null)
                return;

            var view = _floatingMessageViewsProvider.GetView(messageType, ownerView.AvatarUi.FloatingMessageMountingPoint);
            view.Show();

            _lastPublishedMessageType = messageType;
            _lastPublishingTime[messageType] = time;
        }

        void IEntityPresenter.Create(ProcessedGameStateData stateData)
        {
        }

        void IEntityPresenter.Update(ProcessedGameStateData stateData)
        {
            var currentTime = stateData.ProcessedState.Time * 0.033333335f;
            // Working copy of the max id. The filter below compares against the previous update's
            // value while this copy grows.
            var lastFloatingMessageId = _lastFloatingMessageId;

            foreach (var floatingMessage in stateData.ProcessedState.WorldState.FloatingMessage)
            {
                if (floatingMessage.Key <= _lastFloatingMessageId)
                    continue;

                if (lastFloatingMessageId < floatingMessage.Key)
                    lastFloatingMessageId = floatingMessage.Key;

                var messageType = floatingMessage.Value.Type;
                var typeSettings = _floatingMessagesPresentationConfig.GetFloatingMessageInfo(messageType);
                // Suppression uses the time a message of this type was last published, not queued,
                // so several of one type can be queued in one update. With a suppression time of
                // 2, a last publish at 5.0 and a current time of 6.0, the message is skipped.
                if (currentTime - GetLastPublishingTime(messageType) < typeSettings.SuppressionTime)
                    continue;

                _queue.Enqueue(floatingMessage.Value);
            }

            _lastFloatingMessageId = lastFloatingMessageId;

            var empty = _queue.Count == 0;
            if (empty)
                return;
            // Only one message leaves the queue per update. Before any publish, the interval check
            // is bypassed.
            if (_lastPublishedMessageType == null ||
                currentTime - GetLastPublishingTime() >= _floatingMessagesPresentationConfig.MinPublishingInterval)
                Publish(_queue.Dequeue(), stateData.ProcessedState.Time);
        }

        void IEntityPresenter.Destroy(ProcessedGameStateData stateData)
        {
        }

        public void Dispose()
        {
        }
    }
}
