/*
 * XP reward view model: the progression base builds ProgressionInfo, then this class adds
 * Increment when the model is an XpRewardModel.
 */
using Aftermath.Client.Models;
using Aftermath.Client.Models.Rewards;
using Aftermath.Client.Services.Localization;
using UnityWeld.Binding;
using Zenject;

namespace Aftermath.Client.Presentation.ViewModels.Rewards
{
    [Binding]
    public sealed class XpRewardViewModel : ProgressionRewardViewModel
    {
        public XpRewardViewModel(ServerConfigModel serverConfigModel,
                                 ILocalizationService localizationService)
            : base(serverConfigModel, localizationService)
        {
        }

        [Binding]
        public int Increment { get; private set; }

        public override void UpdateModel(RewardModel model)
        {
            // The base runs first, so ProgressionInfo is already rebuilt before Increment is set.
            // For a non-XP model, Increment keeps its previous value.
            base.UpdateModel(model);

            var xpRewardModel = Model as XpRewardModel;

            if (xpRewardModel == null)
            {
                return;
            }

            Increment = xpRewardModel.Increment;
            OnPropertiesChanged(nameof(Increment));
        }

        public class Factory : Factory<XpRewardViewModel>
        {
        }
    }
}
