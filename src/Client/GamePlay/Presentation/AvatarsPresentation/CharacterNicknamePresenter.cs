/*
 * Sets an avatar's nickname label once at initialisation, telling the view whether the avatar is
 * the local player and whether it belongs to a different team than the local player.
 */
using Aftermath.Client.GamePlay.Core;
using Aftermath.Client.GamePlay.Providers;
using Aftermath.Client.GamePlay.Views;

namespace Aftermath.Client.GamePlay.Presentation.AvatarsPresentation
{
    public sealed class CharacterNicknamePresenter : IComponentPresenter
    {
        private readonly IPlayerAvatarIdService _avatarIdService;

        public CharacterNicknamePresenter(IPlayerAvatarIdService avatarIdService)
        {
            _avatarIdService = avatarIdService;
        }

        public void InitComponent(ProcessedGameStateData stateData, uint id, IEntityView view)
        {
            var gameState = stateData.ProcessedState;
            var avatarView = (AvatarView) view;
            var avatarClient = gameState.RuleBook.Client[id];
            var nickname = avatarClient.Name;
            var localPlayerId = _avatarIdService.Get();
            var isLocalPlayer = localPlayerId == id;
            var isOtherTeam = false;
            // The team comparison only happens for other avatars, so the local player is never
            // flagged as another team; the local player's own client entry must exist in the rule
            // book for this lookup.
            if (!isLocalPlayer)
            {
                var localPlayerTeamId = gameState.RuleBook.Client[localPlayerId].Team.Id;
                isOtherTeam = localPlayerTeamId != avatarClient.Team.Id;
            }

            avatarView.CharacterNicknameView.SetNickname(nickname, isLocalPlayer, isOtherTeam);
        }

        public void UpdateComponent(ProcessedGameStateData gs, uint id, IEntityView view)
        {
        }
    }
}
