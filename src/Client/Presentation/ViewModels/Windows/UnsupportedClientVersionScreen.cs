/*
 * Screen shown for an unsupported client version. It exposes localization to its bindings and, on
 * GoToStore, opens the store link given at construction through Unity's Application.OpenURL.
 */
using Aftermath.Client.Core.Presentation;
using Aftermath.Client.Models;
using Aftermath.Client.Presentation.Binding;
using Aftermath.Client.Services.Localization;
using UnityWeld.Binding;
using UnityEngine;

namespace Aftermath.Client.Presentation.ViewModels.Windows
{
  [Binding]
  public class UnsupportedClientVersionScreen : Window<EmptyModel>
  {
    private readonly ILocalizationService _localizationService;
    private readonly string _storeLink;
    
    [Binding]
    public ILocalizationService LocalizationService
    {
      get
      {
        return _localizationService;
      }
    }

    public UnsupportedClientVersionScreen(
      IView view,
      IViewModelBinding binding,
      ILocalizationService localizationService,
      string storeLink) : base(view, binding)
    {
      _localizationService = localizationService;
      _storeLink = storeLink;
    }

    [Binding]
    public void GoToStore()
    {
      // The link is passed through exactly as it was received at construction.
      Application.OpenURL(_storeLink);
    }
  }
}
