/*
 * Window that shows at most one screen-space hint, taken from HintGameStateModel.ShowingUiHint.
 * Visibility follows whether that hint is null. While the window is visible, the description is
 * reloaded from the localization provider only when the hint id changes. The window also passes
 * the localization service and the weapon-highlight view model to its bindings.
 */
using Aftermath.Client.Core.Presentation;
using Aftermath.Client.GamePlay.Hints.Interfaces;
using Aftermath.Client.GamePlay.Models.Hints;
using Aftermath.Client.Presentation.Binding;
using Aftermath.Client.Presentation.ViewModels.Windows;
using Aftermath.Client.Services.Localization;
using Aftermath.ClientConfigs.Hints;
using Aftermath.Common.Utils;
using UnityWeld.Binding;

namespace Aftermath.Client.GamePlay.Presentation.ViewModels.Hints
{
   [Binding]
   public sealed class UiHintViewModel : Window<HintGameStateModel>
   {
      private readonly IProvider<string, HintLocalizationKey> _localizationProvider;
      private readonly ILocalizationService _localizationService;
      private readonly WeaponsHighligtStatesViewModel _weaponsHighligtStates;
      
      public UiHintViewModel(IView view, IViewModelBinding binding, ILocalizationService localizationService,
         WeaponsHighligtStatesViewModel weaponsHighligtStates,IProvider<string, HintLocalizationKey> localizationProvider) : base(view, binding)
      {
         _weaponsHighligtStates = weaponsHighligtStates;
         _localizationProvider = localizationProvider;
         _localizationService = localizationService;
      }
      
      [Binding]
      public string Description { get; private set; }
      
      [Binding]
      public string HintId { get; private set; }
      
      [Binding]
      public bool IsVisible { get; private set; }

      [Binding]
      public ILocalizationService LocalizationService => _localizationService;

      [Binding]
      public WeaponsHighligtStatesViewModel WeaponsHighligtStatesView => _weaponsHighligtStates;
      
      public override void UpdateModel(HintGameStateModel model)
      {
         base.UpdateModel(model);
         
         var hint = model.ShowingUiHint;
         var isVisible = hint != null;
         
         if(isVisible!=IsVisible)
         {
            IsVisible = isVisible;
            OnPropertyChanged(nameof(IsVisible));
         }

         // HintId is cleared while hidden so that the next shown hint, even one with the same id,
         // fails the comparison below and reloads its description.
         if (!IsVisible)
         {
            HintId = null;
            OnPropertyChanged(nameof(HintId));
            return;
         }

         // Description keeps its last value while hidden and is rewritten only here.
         if (HintId != hint.Id)
         {
            HintId = hint.Id;
            
            var localization = _localizationProvider.Get(hint.Id);

            Description = localization.Description;
            
            OnPropertiesChanged(nameof(HintId), nameof(Description));
         }
      }
   }
}
