/*
 * Exposes the league points of a reward whose model is a league points reward.
 */
using Aftermath.Client.Models.Rewards;
using Aftermath.IoC.View;
using UnityWeld.Binding;
using Zenject;

namespace Aftermath.Client.Presentation.ViewModels.Rewards
{
    [Binding]
    public sealed class LeaguePointsRewardViewModel : RewardViewModel
    {
        private LeaguePointsRewardModel _leaguePointsRewardModel;
        
        [Binding]
        public int LeaguePoints { get { return _leaguePointsRewardModel.Points; } }

        public override void UpdateModel(RewardModel model)
        {
            base.UpdateModel(model);
            
            // The as-cast gives null for any other reward type, and LeaguePoints then throws
            // NullReferenceException when read.
            _leaguePointsRewardModel = model as LeaguePointsRewardModel;
        }

        public class Factory : Factory<LeaguePointsRewardViewModel>
        {
        }
    }
}
