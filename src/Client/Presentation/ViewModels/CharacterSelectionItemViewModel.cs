/*
 * Turns a CharacterSelectionItemModel into display values for one entry in a character class
 * selection list. UpdateModel finds the class description whose UniqueId matches the model's
 * ClassId in ClientConfig, and copies its name, icons, background and primary color from it. It
 * then computes the level and experience bar from the server-sent character level config, and
 * announces every recomputed value in one batched notification. Selected is set from outside and
 * notifies only when it changes. Click passes the class id on to the injected select action.
 */
using Aftermath.ClientConfigs;
using Aftermath.Client.Core.Utilities;
using Aftermat.Client.Core.Utilities;
using Aftermath.Client.Models;
using Aftermath.Client.Signals;
using Aftermath.Client.Services.Localization;
using com.solvovel.aftermath.gameconfig.model.client.transport;
using UnityEngine;
using UnityWeld.Binding;

namespace Aftermath.Client.Presentation.ViewModels
{
    [Binding]
    public sealed class CharacterSelectionItemViewModel : Aftermath.IoC.View.ViewModel<CharacterSelectionItemModel>
    {
        public sealed class Factory : Zenject.Factory<CharacterSelectionItemViewModel> { }

        private readonly ClientConfig _clientConfig;
        private readonly ServerConfigModel _serverConfigModel;
        private readonly ITrySelectCharacterClassAction _trySelectCharacterClassAction;
        private readonly ILocalizationService _localizationService;
        private bool _selected;

        [Binding]
        public int Level { get; private set; }

        [Binding]
        public bool LevelVisible { get; private set; }

        [Binding]
        public float ExpProgress { get; private set; }

        [Binding]
        public string ClassName { get; private set; }

        [Binding]
        public Sprite ClassIcon { get; private set; }

        [Binding]
        public Sprite ClassBigIcon { get; private set; }

        [Binding]
        public Sprite CharacterIcon { get; private set; }

        [Binding]
        public Sprite Background { get; private set; }

        [Binding]
        public Color Color { get; private set; }

        [Binding]
        public bool Selected
        {
            get { return _selected; }
            set
            {
                // The guard means setting the same value twice raises no second Selected
                // notification.
                if(_selected != value)
                {
                    _selected = value;
                    OnPropertyChanged("Selected");
                }
            }
        }

        [Binding]
        public ILocalizationService LocalizationService
        {
            get { return _localizationService; }
        }

        public override void UpdateModel(CharacterSelectionItemModel model)
        {
            base.UpdateModel(model);

            // The result is dereferenced below without a check, so every ClassId the model can
            // carry needs a matching UniqueId in CharacterDescription.
            var characterConfig = _clientConfig.CharacterDescription.Find(i => i.UniqueId == Model.ClassId);

            Level = Model.Level;
            // Level 0 hides the level and skips the progress computation below.
            LevelVisible = Model.Level != 0;
            // Reset on every update, so a level-0 model does not keep the bar from a model shown
            // earlier.
            ExpProgress = 0;
            ClassName = characterConfig.Name;
            ClassIcon = characterConfig.ClassSmallIcon;
            ClassBigIcon = characterConfig.ClassBigIcon;
            CharacterIcon = characterConfig.Icon;
            Background = characterConfig.Background;
            Color = characterConfig.ClassPrimaryColor;

            if (LevelVisible)
            {
                var config = _serverConfigModel.ClientMetaConfig.CharacterLevelConfig;
                var isLastLevel = config.IsLastLevel(Level);
                // Both operands are cast to float, so the division is not truncated to 0. For
                // example, Experience 150 with GetXpToLevel(Level + 1) returning 600 gives 0.25.
                // At the last level the bar is set to 1 and no next-level threshold is looked up.
                ExpProgress = isLastLevel ? 1f : (float)Model.Experience / (float)(config.GetXpToLevel(Level + 1));
            }

            // Selected is left out because its setter raises its own notification.
            OnPropertiesChanged(
                "Level",
                "LevelVisible",
                "ExpProgress",
                "ClassName",
                "ClassIcon",
                "ClassBigIcon",
                "CharacterIcon",
                "Background",
                "Color");
        }

        [Binding]
        public void Click()
        {
            // Only the class id is sent, and Selected is not changed here.
            _trySelectCharacterClassAction.Dispatch(Model.ClassId);
        }

        public CharacterSelectionItemViewModel(ClientConfig clientConfig,
            ITrySelectCharacterClassAction trySelectCharacterClassAction,
            ILocalizationService localizationService,
            ServerConfigModel serverConfigModel)
        {
            _clientConfig = clientConfig;
            _serverConfigModel = serverConfigModel;
            _trySelectCharacterClassAction = trySelectCharacterClassAction;
            _localizationService = localizationService;
        }
    }
}
