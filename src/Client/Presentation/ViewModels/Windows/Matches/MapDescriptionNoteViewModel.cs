/*
 * Holds one map note for the match-found screen. UpdateModel copies the note's icon and
 * description key into bindable properties and notifies both; the nested Factory lets
 * MatchFoundScreen create one instance per note.
 */
using Aftermath.ClientConfigs.Matches;
using Aftermath.IoC.View;
using UnityEngine;
using UnityWeld.Binding;

namespace Aftermath.Client.Presentation.ViewModels.Windows.Matches
{
    [Binding]
    public class MapDescriptionNoteViewModel : ViewModel<MapDescriptionNoteModel>
    {
        [Binding]
        public Sprite Icon { get; private set; }

        [Binding]
        public string DescriptionKey { get; private set; }

        public override void UpdateModel(MapDescriptionNoteModel model)
        {
            base.UpdateModel(model);
            
            Icon = Model.Icon;
            DescriptionKey = Model.DescriptionKey;
            
            OnPropertiesChanged("Icon", "DescriptionKey");
        }

        /// <summary>
        /// Resolved through Zenject; each Create call gives a separate instance.
        /// </summary>
        public class Factory : Zenject.Factory<MapDescriptionNoteViewModel>
        {
        }
    }
}
