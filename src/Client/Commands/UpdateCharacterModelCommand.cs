/*
 * Fills CharacterModel from the session's current character and publishes it. For each of five
 * equipment slots (primary weapon, helmet, gauntlets, vest, boots) the equipped item is looked up
 * by the slot id from CharacterEquipmentSlotsIds, and the animation context is taken from the
 * parameters. The model is then dispatched through ICharacterModelUpdatedAction.
 */
using System.Linq;
using Aftermath.Client.Models;
using Aftermath.Client.Signals;
using Aftermath.Client.Signals.ViewUpdateSignals;
using Aftermath.ClientConfigs;
using Aftermath.IoC.Commands;

namespace Aftermath.Client.Commands
{
    public sealed class UpdateCharacterModelCommand : ICommand<CharacterParameters>
    {
        private readonly SessionModel _sessionModel;
        private readonly CharacterModel _characterModel;
        private readonly ICharacterModelUpdatedAction _characterModelUpdatedAction;
        private readonly CharacterEquipmentSlotsIds _characterEquipmentSlotsIds;

        public UpdateCharacterModelCommand(SessionModel sessionModel, 
            CharacterModel characterModel, 
            ICharacterModelUpdatedAction characterModelUpdatedAction, 
            CharacterEquipmentSlotsIds characterEquipmentSlotsIds)
        {
            _sessionModel = sessionModel;
            _characterModel = characterModel;
            _characterModelUpdatedAction = characterModelUpdatedAction;
            _characterEquipmentSlotsIds = characterEquipmentSlotsIds;
        }

        #region ICommand implementation
        /// <summary>
        /// The explicit interface member only forwards to the private Execute, which holds the
        /// logic.
        /// </summary>
        void ICommand<CharacterParameters>.Execute(CharacterParameters parameters)
        {
            Execute(parameters);
        }
        #endregion

        private void Execute(CharacterParameters parameters)
        {
            var character = _sessionModel.Character;
            // With no character in the session, the model keeps its previous values and nothing is
            // dispatched.
            if (character != null)
            {
                _characterModel.Character = character;
                _characterModel.Weapon = GetEquippedItem(character, _characterEquipmentSlotsIds.PrimaryWeapon);
                _characterModel.Helmet = GetEquippedItem(character, _characterEquipmentSlotsIds.Helmet);
                _characterModel.Gauntlets = GetEquippedItem(character, _characterEquipmentSlotsIds.Gauntlets);
                _characterModel.Vest = GetEquippedItem(character, _characterEquipmentSlotsIds.Vest);
                _characterModel.Boots = GetEquippedItem(character, _characterEquipmentSlotsIds.Boots);
                _characterModel.AnimationContext = parameters.CharacterAnimationContext;

                // Dispatch happens once, after all fields are set, so listeners never see a partly
                // updated model.
                _characterModelUpdatedAction.Dispatch(_characterModel);
            }
        }

        private static Item GetEquippedItem(Character character, string slotId)
        {
            // First throws InvalidOperationException when the character has no slot with this id,
            // so every configured slot id must exist on every character.
            return character.Equipment.Slots.First(s => s.Id.Value == slotId).Equipped;
        }
    }
}
