/*
 * Abstract base for view models that present a single RewardModel. Its nested factory is the
 * single place that maps a RewardType to the matching concrete view model. Each concrete type has
 * its own Zenject sub-factory, and the mapping delegates to that sub-factory.
 */
using Aftermath.Client.Models.Rewards;
using Aftermath.IoC.View;
using Zenject;

namespace Aftermath.Client.Presentation.ViewModels.Rewards
{
    public abstract class RewardViewModel : ViewModel<RewardModel>
    {
        /// <summary>
        /// Holds the injected sub-factory for each supported reward type. A new reward type needs a
        /// field, a constructor parameter and a switch case here.
        /// </summary>
        public sealed class RewardViewModelsFactory : IFactory<RewardType, RewardViewModel>
        {
            private readonly LeaguePointsRewardViewModel.Factory _leaguePointsFactory;
            private readonly LootboxRewardViewModel.Factory _lootboxFactory;
            private readonly XpRewardViewModel.Factory _xpRewardViewModelFactory;
            private readonly StatRewardViewModel.Factory _statRewardViewModelFactory;

            public RewardViewModelsFactory(LootboxRewardViewModel.Factory lootboxFactory,
                                           LeaguePointsRewardViewModel.Factory leaguePointsFactory,
                                           XpRewardViewModel.Factory xpRewardViewModelFactory,
                                           StatRewardViewModel.Factory statRewardViewModelFactory)
            {
                _lootboxFactory = lootboxFactory;
                _leaguePointsFactory = leaguePointsFactory;
                _xpRewardViewModelFactory = xpRewardViewModelFactory;
                _statRewardViewModelFactory = statRewardViewModelFactory;
            }

            /// <summary>
            /// Asks the matching sub-factory for a new instance. Any RewardType without a case
            /// returns null, so callers must check the result before using it.
            /// </summary>
            public RewardViewModel Create(RewardType param)
            {
                switch (param)
                {
                    case RewardType.LeaguePoints:
                        return _leaguePointsFactory.Create();
                    case RewardType.Lootbox:
                        return _lootboxFactory.Create();
                    case RewardType.Experience:
                        return _xpRewardViewModelFactory.Create();
                    case RewardType.Stat:
                        return _statRewardViewModelFactory.Create();
                    default:
                        return null;
                }
            }
        }
    }
}
