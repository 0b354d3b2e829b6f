/*
 * Keeps one tutorial slide per mounting point and rebuilds its view only when a different slide
 * index is requested. Each slide entry creates its view model once, on first use, and passes that
 * same view model to every view built for that point. State held in the view model therefore
 * survives slide changes. Views come from the slide view factory and are parented under the
 * mounting point.
 */
namespace Aftermath.Client.Views.UI.Managers
{
    using System;
    using System.Collections.Generic;
    using Aftermath.Client.Presentation.ViewModels;
    using Aftermath.Client.Views.UI.Factories;
    using UnityEngine;
    using Zenject;
    using Object = UnityEngine.Object;

    public class TutorialSlideManager : ITutorialSlideManager
    {
        private readonly IFactory<TutorialSlideViewModel> _tutorialSlideViewModelFactory;
        private readonly ITutorialSlideViewFactory _tutorialSlideViewFactory;
        /// <summary>
        /// Keyed by mounting point. This class only adds entries and never removes them.
        /// </summary>
        private readonly Dictionary<Transform, Slide> _slides = new Dictionary<Transform, Slide>();

        public TutorialSlideManager(TutorialSlideViewModel.Factory tutorialSlideViewModelFactory, ITutorialSlideViewFactory tutorialSlideViewFactory)
        {
            _tutorialSlideViewModelFactory = tutorialSlideViewModelFactory;
            _tutorialSlideViewFactory = tutorialSlideViewFactory;
        }

        private Slide GetSlide(Transform mountingPoint)
        {
            Slide slide = null;
            if (!_slides.TryGetValue(mountingPoint, out slide))
            {
                // The new entry is stored before its view model is created, and that view model is
                // reused for every later slide at this point.
                slide = _slides[mountingPoint] = new Slide();
                slide.ViewModel = _tutorialSlideViewModelFactory.Create();
            }

            return slide;
        }

        public void SetSlide(int slideIndex, Transform mountingPoint)
        {
            var slide = GetSlide(mountingPoint);

            // Requesting the index already shown does nothing. A new entry starts at -1, so its
            // first request with any non-negative index always builds a view.
            if (slide.Index != slideIndex)
            {
                slide.Index = slideIndex;

                var view = slide.View;
                if (view != null)
                {
                    Object.Destroy(view);
                }

                view = _tutorialSlideViewFactory.Create(slideIndex, slide.ViewModel);

                // Passing false keeps the view's local layout rather than preserving its world
                // position under the new parent.
                view.transform.SetParent(mountingPoint, false);
                view.SetActive(true);

                slide.View = view;
            }
        }

        private class Slide
        {
            public TutorialSlideViewModel ViewModel;
            public GameObject View;
            public int Index = -1;
        }
    }
}
