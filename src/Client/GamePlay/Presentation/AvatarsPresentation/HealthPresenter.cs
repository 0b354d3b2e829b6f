using Aftermath.Client.GamePlay.Core;
using Aftermath.Client.GamePlay.Providers;
using Aftermath.Client.GamePlay.Views;

namespace Aftermath.Client.GamePlay.Presentation.AvatarsPresentation
{
    /// <summary>
    /// Colours the health bar by team from the local player's side and fills it with the share of
    /// health left; a dead avatar (no health) hides the bar.
    /// </summary>
    public sealed class HealthPresenter : IComponentPresenter
    {
        private readonly IPlayerAvatarIdService _avatarIdService;

        public HealthPresenter(IPlayerAvatarIdService avatarIdService)
        {
            _avatarIdService = avatarIdService;
        }

        public void InitComponent(ProcessedGameStateData gs, uint id, IEntityView view)
        {
            var ruleBook = gs.ProcessedState.RuleBook;
            var localId = _avatarIdService.Get();
            var teamId = (int) ruleBook.Client[id].Team.Id;
            var playerTeamId = (int) ruleBook.Client[localId].Team.Id;
            ((AvatarView) view).HealthView.SetTeam(teamId, playerTeamId, id == localId);
        }

        public void UpdateComponent(ProcessedGameStateData gs, uint id, IEntityView view)
        {
            var healthView = ((AvatarView) view).HealthView;
            var health = gs.ProcessedState.WorldState.Health[id];
            if (health == null)
            {
                healthView.SetActive(false);
                return;
            }

            healthView.SetActive(true);
            healthView.SetProgress(health.Max != 0 ? health.Hp / (float) health.Max : 0f);
        }
    }
}
