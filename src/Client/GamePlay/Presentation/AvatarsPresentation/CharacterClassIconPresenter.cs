/*
 * Sets an avatar's class icon once at initialisation, looking up the sprite by the class name the
 * rule book records for that client id; updates do nothing.
 */
using System.Collections.Generic;
using Aftermath.Client.GamePlay.Core;
using Aftermath.Client.GamePlay.Views;
using UnityEngine;

namespace Aftermath.Client.GamePlay.Presentation.AvatarsPresentation
{
    public sealed class CharacterClassIconPresenter : IComponentPresenter
    {
        private readonly Dictionary<string, Sprite> _classIcons;

        public CharacterClassIconPresenter(Dictionary<string, Sprite> classIcons)
        {
            _classIcons = classIcons;
        }

        public void InitComponent(ProcessedGameStateData gs, uint id, IEntityView view)
        {
            var avatarView = (AvatarView)view;
            var characterClassName = gs.ProcessedState.RuleBook.Client[id].ClassName;
            // The dictionary indexer throws KeyNotFoundException if the class name has no sprite.
            avatarView.CharacterClassIconView.SetClasIcon(_classIcons[characterClassName]);
        }

        public void UpdateComponent(ProcessedGameStateData gs, uint id, IEntityView view)
        {
        }
    }
}
