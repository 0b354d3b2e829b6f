/*
 * Both timers start deactivated for every avatar, and only the local avatar's timers are updated
 * after that. Tick differences become seconds through GameState.TickDurationSec, and a missing
 * component gives 0.
 */
using Aftermath.Client.GamePlay.Core;
using Aftermath.Client.GamePlay.Providers;
using Aftermath.Client.GamePlay.Views;
using Aftermath.Common;

namespace Aftermath.Client.GamePlay.Presentation.AvatarsPresentation
{
    /// <summary>
    /// For the local player only: counts down the seconds of invisibility left and the seconds the
    /// ghost ability stays locked, on the avatar's floating UI.
    /// </summary>
    public sealed class GhostComponentPresenter : IComponentPresenter
    {
        private readonly IPlayerAvatarIdService _avatarIdService;

        public GhostComponentPresenter(IPlayerAvatarIdService avatarIdService)
        {
            _avatarIdService = avatarIdService;
        }

        public void InitComponent(ProcessedGameStateData gs, uint id, IEntityView view)
        {
            var avatarUi = ((AvatarView) view).AvatarUi;
            if (avatarUi == null)
                return;

            // Non-local avatars keep these timers deactivated, since UpdateComponent returns
            // before touching them.
            avatarUi.InvisibilityEndTimer.Activate(false);
            avatarUi.GhostAbilityLockedTimer.Activate(false);
        }

        public void UpdateComponent(ProcessedGameStateData gs, uint id, IEntityView view)
        {
            var avatarUi = ((AvatarView) view).AvatarUi;
            if (avatarUi == null || id != _avatarIdService.Get())
                return;

            var state = gs.ProcessedState;
            var ghost = state.WorldState.Ghost[id];
            // Counted only while both Ghost and Invisible are present. For example, an end tick of
            // 130 at tick 100 gives 30 ticks times the tick duration.
            var invisibilityLeft = ghost != null && state.WorldState.Invisible[id] != null
                ? (ghost.InvisibilityEndTime - state.Time) * GameState.TickDurationSec
                : 0f;
            avatarUi.InvisibilityEndTimer.SetTime(invisibilityLeft);

            var abilityLock = state.WorldState.GhostAbilityLock[id];
            // The lock time is read from GhostAbilityLock's EndTime, independent of invisibility.
            var lockLeft = abilityLock != null ? (abilityLock.EndTime - state.Time) * GameState.TickDurationSec : 0f;
            avatarUi.GhostAbilityLockedTimer.SetTime(lockLeft);
        }
    }
}
