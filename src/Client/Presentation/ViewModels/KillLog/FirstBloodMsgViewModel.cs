/*
 * Presents a first-blood kill-log message. It shows the source player's name, a color chosen from
 * the player's status through the presentation config, and highlighting when the source is the
 * local player. Each model update refreshes the source fields and then the highlighting. Name and
 * color raise change notifications only when they actually differ.
 */
using Aftermath.Client.GamePlay.Presentation.KillLog;
using Aftermath.Client.Services.Localization;
using Aftermath.ClientConfigs.KillLog;
using UnityEngine;
using UnityWeld.Binding;
using Zenject;

namespace Aftermath.Client.Presentation.ViewModels.KillLog
{
    [Binding]
    public sealed class FirstBloodMsgViewModel : KillLogMsgViewModel<FirstBloodMsg>
    {
        private readonly KillLogMsgPresentationConfig _killLogMsgPresentationConfig;

        public FirstBloodMsgViewModel(KillLogMsgPresentationConfig killLogMsgPresentationConfig,
                ILocalizationService localizationService)
            : base(localizationService)
        {
            _killLogMsgPresentationConfig = killLogMsgPresentationConfig;
        }

        [Binding]
        public string SourceName { get; private set; }

        [Binding]
        public Color SourceColor { get; private set; }

        public override void UpdateModel(FirstBloodMsg model)
        {
            base.UpdateModel(model);

            Player source = Model.Source;

            UpdateSource(source);
            UpdateHighlighting();
        }

        private void UpdateSource(Player source)
        {
            // Comparing first avoids change notifications, and so view rebinding, when an update
            // repeats the same name.
            if (SourceName != source.Name)
            {
                SourceName = source.Name;

                OnPropertyChanged(nameof(SourceName));
            }

            // The color comes from the player's status, not the player, so every player with the
            // same status shares one color.
            Color color = _killLogMsgPresentationConfig.GetColor(source.Status);
            if (SourceColor != color)
            {
                SourceColor = color;

                OnPropertyChanged(nameof(SourceColor));
            }
        }

        private void UpdateHighlighting()
        {
            Player source = Model.Source;

            // Only the local player's own first blood is highlighted; any other status passes
            // false.
            bool highlighted = source.Status == PlayerStatus.Local;

            SetHeighlighting(highlighted);
        }

        public class Factory : Factory<FirstBloodMsgViewModel>
        {
        }
    }
}
