/*
 * Binds one world-space hint. For the hint's id it pulls the localized description and the world
 * anchor (target transform plus offset) from two providers, and notifies only the values that
 * changed. Instances are created through the nested Factory, and WorldHintsViewModel matches them
 * back to hints by HintId.
 */
using Aftermath.Client.GamePlay.Hints.Interfaces;
using Aftermath.Client.GamePlay.Models.Hints;
using Aftermath.Client.GamePlay.Providers.Hints;
using Aftermath.ClientConfigs.Hints;
using Aftermath.Common.Utils;
using Aftermath.IoC.View;
using UnityEngine;
using UnityWeld.Binding;
using Zenject;

namespace Aftermath.Client.GamePlay.Presentation.ViewModels.Hints
{
   [Binding]
   public class HintViewModel: ViewModel<IHint>
   {
      public class Factory : Factory<HintViewModel> { }

      private readonly IHintWorldUiProvider _modelProvider;
      private readonly IProvider<string, HintLocalizationKey> _localizationProvider;
      
      public HintViewModel(IHintWorldUiProvider modelProvider, IProvider<string, HintLocalizationKey> localizationProvider)
      {
         _modelProvider = modelProvider;
         _localizationProvider = localizationProvider;
      }
      
      [Binding]
      public string Description { get; private set; }
      
      [Binding]
      public Vector3 Offset { get; private set; }
      
      [Binding]
      public Transform WorldTarget { get; private set; }

      /// <summary>
      /// Not bound. It is the key the owning list uses to match incoming hints to existing view
      /// models.
      /// </summary>
      public string HintId { get; private set; }

      public override void UpdateModel(IHint model)
      {
         base.UpdateModel(model);
         
         HintId = model.Id;
         
         var localization = _localizationProvider.Get(model.Id);

         if (localization.Description != Description)
         {
            Description = localization.Description;
            OnPropertyChanged(nameof(Description));
         }

         var modelWorldUi = _modelProvider.Get(model.Id);

         // Offset uses Unity's Vector3 inequality, which treats nearly equal vectors as equal, so
         // very small offset changes are not pushed.
         if (modelWorldUi.Offset != Offset)
         {
            Offset = modelWorldUi.Offset;
            OnPropertyChanged(nameof(Offset));
         }

         if (modelWorldUi.Target != WorldTarget)
         {
            WorldTarget = modelWorldUi.Target;
            OnPropertyChanged(nameof(WorldTarget));
         }
      }
   }
}
