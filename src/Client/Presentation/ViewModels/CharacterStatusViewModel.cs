/*
 * Fills a status panel for the player's character with the player name, class visuals and level
 * figures. On each UpdateModel, the class icon, name and color come from the ClientConfig
 * description matching the character's class id. Level, experience, threshold and progress come
 * from the server-sent level config. All values are recomputed on every update and announced
 * together in one notification.
 */
using Aftermath.Client.Core.Utilities;
using Aftermat.Client.Core.Utilities;
using Aftermath.ClientConfigs;
using Aftermath.Client.Models;
using System.Linq;
using UnityEngine;
using UnityWeld.Binding;

namespace Aftermath.Client.Presentation.ViewModels
{
    [Binding]
    public sealed class CharacterStatusViewModel : Aftermath.IoC.View.ViewModel<CharacterStatusModel>
    {
        public sealed class Factory : Zenject.Factory<CharacterStatusViewModel> { }

        private readonly ClientConfig _clientConfig;
        private readonly ServerConfigModel _serverConfigModel;

        [Binding]
        public string PlayerName { get; private set; }

        [Binding]
        public Sprite ClassIcon { get; private set; }

        [Binding]
        public string ClassName { get; private set; }

        [Binding]
        public Color ClassColor { get; private set; }

        [Binding]
        public int Level { get; private set; }

        [Binding]
        public bool IsLastLevel { get; private set; }

        [Binding]
        public int Experience { get; private set; }

        [Binding]
        public int XpToNextLevel { get; private set; }

        [Binding]
        public float XpProgress { get; private set; }

        public CharacterStatusViewModel(ClientConfig clientConfig, ServerConfigModel serverConfigModel)
        {
            _clientConfig = clientConfig;
            _serverConfigModel = serverConfigModel;
        }

        public override void UpdateModel(CharacterStatusModel model)
        {
            base.UpdateModel(model);

            // First throws when no description matches the class id, so an unknown class stops the
            // update here.
            var classConfig = _clientConfig.CharacterDescription.First(config => config.UniqueId == Model.Character.ClassId.Value);
            var levelConfig = _serverConfigModel.ClientMetaConfig.CharacterLevelConfig;

            PlayerName = Model.PlayerName;
            ClassIcon = classConfig.ClassSmallIcon;
            ClassName = classConfig.Name;
            ClassColor = classConfig.ClassPrimaryColor;
            Level = Model.Character.LevelProgress.Level.Value;
            IsLastLevel = levelConfig.IsLastLevel(Level);
            // At the last level there is no next level, so the current level's threshold is used
            // as the target instead.
            XpToNextLevel = levelConfig.GetXpToLevel(IsLastLevel ? Level : Level + 1);
            // For example, at the last level with GetXpToLevel(Level) returning 5000, Experience
            // becomes 5000, so XpProgress is exactly 1 and the bar reads full. Otherwise the raw
            // value is shown: 300 against 1200 gives 0.25.
            Experience = IsLastLevel ? XpToNextLevel : Model.Character.LevelProgress.Experience.Value;
            // The float cast keeps the division from truncating to 0.
            XpProgress = (float)Experience / XpToNextLevel;

            OnPropertiesChanged("PlayerName", "ClassIcon", "ClassName", "ClassColor", "Level", "IsLastLevel", "Experience", "XpToNextLevel", "XpProgress");
        }
    }
}
