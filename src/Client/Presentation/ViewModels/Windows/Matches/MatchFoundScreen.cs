/*
 * Fills the match-found screen for one map. UpdateModel looks up the map's data in
 * MatchFoundScreenConfig by the model's MapId. It copies the background, minimap, mode key and
 * name key into bindable properties. It then rebuilds one note view model per configured
 * description note and notifies all of these properties together.
 */
using System.Collections.Generic;
using Aftermath.Client.Core.Presentation;
using Aftermath.Client.Presentation.Binding;
using Aftermath.Client.Services.Localization;
using Aftermath.ClientConfigs.Matches;
using UnityEngine;
using UnityWeld.Binding;

namespace Aftermath.Client.Presentation.ViewModels.Windows.Matches
{
    public sealed class MatchFoundModel
    {
        /// <summary>
        /// The key passed to MatchFoundScreenConfig.Find.
        /// </summary>
        public string MapId;
    }
    
    [Binding]
    public sealed class MatchFoundScreen : Window<MatchFoundModel>
    {
        private readonly ILocalizationService _localizationService;
        private readonly MatchFoundScreenConfig _config;
        private readonly MapDescriptionNoteViewModel.Factory _descriptionFactory;
        /// <summary>
        /// Owned by this screen and rebuilt on every UpdateModel.
        /// </summary>
        private readonly List<MapDescriptionNoteViewModel> _mapDescriptionNotes = new List<MapDescriptionNoteViewModel>();
        
        public MatchFoundScreen(IView view, IViewModelBinding binding, ILocalizationService localizationService, 
            MatchFoundScreenConfig config, MapDescriptionNoteViewModel.Factory descriptionFactory) : base(view, binding)
        {
            _localizationService = localizationService;
            _config = config;
            _descriptionFactory = descriptionFactory;
        }

        [Binding]
        public ILocalizationService LocalizationService
        {
            get { return _localizationService; }
        }
        
        [Binding]
        public ICollection<MapDescriptionNoteViewModel> MapDescriptions
        {
            get
            {
                // Returns a new copy on every read, so bound views get a fresh collection and
                // cannot change the internal list.
                return new List<MapDescriptionNoteViewModel>(_mapDescriptionNotes);
            }
        }

        [Binding]
        public Sprite Backgrounnd { get; private set; }

        [Binding]
        public Sprite MiniMap { get; private set; }

        [Binding]
        public string MapName { get; private set; }

        [Binding]
        public string MapMode { get; private set; }
        
        public override void UpdateModel(MatchFoundModel model)
        {
            base.UpdateModel(model);

            MatchFoundScreenConfig.MapData data = _config.Find(model.MapId);

            Backgrounnd = data.Background;
            MiniMap = data.MiniMap;
            MapMode = data.MapModeKey;
            MapName = data.MapNameKey;

            // Cleared first so notes from the previous map do not build up; a new view model is
            // made for each note on every update.
            _mapDescriptionNotes.Clear();
            foreach (var mapDescriptionNoteModel in data.MapDescriptionNoteses)
            {
                var model1 = _descriptionFactory.Create();
                model1.UpdateModel(mapDescriptionNoteModel);
                _mapDescriptionNotes.Add(model1);
            }

            // Notified once, after the backgrounds, texts and notes are all set.
            OnPropertiesChanged("Backgrounnd", "MiniMap", "MapMode", "MapName", "MapDescriptions");
        }
    }
}
