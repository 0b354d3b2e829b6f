using Aftermath.Client.GamePlay.Core;
using Aftermath.Client.GamePlay.Providers;
using Aftermath.Client.GamePlay.Views;
using Aftermath.Common.Extensions;

namespace Aftermath.Client.GamePlay.Presentation.AvatarsPresentation
{
    /// <summary>
    /// Turns the avatar's invisible look on and off with its Invisible component, in the ally or
    /// enemy variant seen from the local player, and records whether the avatar has the ability.
    /// </summary>
    public sealed class InvisibilityComponentPresenter : IComponentPresenter
    {
        private readonly IPlayerAvatarIdService _avatarIdService;

        public InvisibilityComponentPresenter(IPlayerAvatarIdService avatarIdService)
        {
            _avatarIdService = avatarIdService;
        }

        public void InitComponent(ProcessedGameStateData gs, uint id, IEntityView view)
        {
        }

        public void UpdateComponent(ProcessedGameStateData gs, uint id, IEntityView view)
        {
            var state = gs.ProcessedState;
            var avatarView = (AvatarView) view;
            var localId = _avatarIdService.Get();

            var stats = state.WorldState.CharacterStats[id];
            avatarView.HasInvisibility = stats != null && stats.Invisible;

            var isInvisible = state.WorldState.Invisible[id] != null && state.WorldState.Health[id] != null;
            avatarView.InvisibleView.SetInvisibility(isInvisible, state.AreFriendly(localId, id), id == localId);
        }
    }
}
