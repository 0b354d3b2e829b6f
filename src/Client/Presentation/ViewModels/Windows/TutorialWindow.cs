/*
 * Drives a paged tutorial. The model holds a zero-based slide index, and navigation wraps that
 * index around the slide count. Each change asks the slide manager to mount that slide at the
 * "TutorialSlide" point, while the bound SlideIndex stays one-based for display. Each slide shown
 * is recorded by name, and Close reports that set to analytics, clears it and dispatches the
 * signed-in action.
 */
using System.Collections.Generic;
using Aftermath.Client.Analytics;
using Aftermath.Client.Core.Presentation;
using Aftermath.Client.Models;
using Aftermath.Client.Presentation.Binding;
using Aftermath.Client.Services.Localization;
using Aftermath.Client.Signals;
using Aftermath.Client.Views.UI.Managers;
using Aftermath.Client.Views.UI.Providers;
using Aftermath.ClientConfigs;
using UnityWeld.Binding;

namespace Aftermath.Client.Presentation.ViewModels.Windows
{
  [Binding]
  public sealed class TutorialWindow : Window<TutorialModel>
  {
    private readonly TutorialConfig _tutorialConfig;
    private readonly ISignedInAction _signedInAction;
    private readonly IMountingPointsProvider _mountingPointsProvider;
    private readonly ITutorialSlideManager _tutorialSlideManager;
    private readonly ILocalizationService _localizationService;
    private readonly IClientAnalytics _clientAnalytics;

    /// <summary>
    /// A set, so a revisited slide is recorded once, until Close clears the set.
    /// </summary>
    private readonly HashSet<string> _watchedPagesNames = new HashSet<string>();
    
    [Binding]
    public int SlideIndex { get; private set; }

    [Binding]
    public int SlideCount
    {
      // Returns 0 before any model has been supplied, so bindings can read it early.
      get { return null != Model ? Model.SlideCount : 0; }
    }

    public TutorialWindow(
      IView view,
      IViewModelBinding binding,
      TutorialConfig tutorialConfig,
      ISignedInAction signedInAction,
      IMountingPointsProvider mountingPointsProvider,
      ITutorialSlideManager tutorialSlideManager,
      ILocalizationService localizationService,
      IClientAnalytics clientAnalytics) : base(view, binding)
    {
      _tutorialConfig = tutorialConfig;
      _signedInAction = signedInAction;
      _mountingPointsProvider = mountingPointsProvider;
      _tutorialSlideManager = tutorialSlideManager;
      _localizationService = localizationService;
      _clientAnalytics = clientAnalytics;
    }

    [Binding]
    public ILocalizationService LocalizationService
    {
      get { return _localizationService; }
    }

    public override void UpdateModel(TutorialModel model)
    {
      base.UpdateModel(model);

      // SlideCount is refreshed and the slide is forced, so a new model redraws the slide even
      // when its index equals the one already shown.
      OnPropertiesChanged("SlideCount");
      UpdateSlide(true);
      RegisterWatchedPage();
    }

    [Binding]
    public void ShowNextSlide()
    {
      // Wraps past either end: with 5 slides, moving forward from index 4 gives 0 and moving back
      // from 0 gives 4.
      Model.SlideIndex = ClampSlideIndex(Model.SlideIndex + 1, Model.SlideCount);

      UpdateSlide();
      RegisterWatchedPage();
    }

    [Binding]
    public void ShowPrevSlide()
    {
      Model.SlideIndex = ClampSlideIndex(Model.SlideIndex - 1, Model.SlideCount);

      UpdateSlide();
      RegisterWatchedPage();
    }

    [Binding]
    public void Close()
    {
      _clientAnalytics.TrackTutorialPages("main_screen", _watchedPagesNames, true);
      _watchedPagesNames.Clear();
      
      _signedInAction.Dispatch(this);
    }

    private void UpdateSlide(bool forced = false)
    {
      // Converts the model's zero-based index to the one-based SlideIndex used by the bindings.
      ShowSlide(Model.SlideIndex + 1, forced);
    }

    private void ShowSlide(int slideIndex, bool forced = false)
    {
      if (SlideIndex != slideIndex || forced)
      {
        SlideIndex = slideIndex;
        // SlideIndex - 1 turns the display value back into the zero-based index that is passed to
        // the slide manager.
        _tutorialSlideManager.SetSlide(SlideIndex - 1, _mountingPointsProvider.Get("TutorialSlide"));
        OnPropertyChanged("SlideIndex");
      }
    }

    private void RegisterWatchedPage()
    {
      var page = _tutorialConfig.GetSlideName(Model.SlideIndex);
      _watchedPagesNames.Add(page);
    }

    private static int ClampSlideIndex(int slideIndex, int slideCount)
    {
      // Adding slideCount before the second modulo makes negative inputs wrap, since C# % keeps
      // the dividend's sign. With 5 slides, -1 % 5 is -1, then (-1 + 5) % 5 gives 4.
      return ((slideIndex % slideCount) + slideCount) % slideCount;
    }
  }
}
