/*
 * Opens the character selection window after asking the account service, in turn, for the classes
 * that can be created and for the character slots. The loader window is shown while the two
 * requests run. On success, occupied slots and creatable classes are merged into one list sorted
 * by the configured class order, a class is selected, the shared model is dispatched and the
 * window is shown. On either failure only the loader is hidden.
 */
namespace Aftermath.Client.Commands
{
    using IoC.Commands;
    using Presentation.ViewModels.Windows;
    using Client.Services;
    using Core.Presentation;
    using Client.Models;
    using Client.Signals.ViewUpdateSignals;
    using Aftermath.ClientConfigs;
    using System.Linq;
    using System.Collections.Generic;
    using Client.Models.Extensions;

    public sealed class OpenCharacterSelectionWindowCommand : ICommand<IView>
    {
        private readonly ClientConfig _clientConfig;
        private readonly IView _loaderWindow;
        private readonly IView _characterSelectionWindow;
        private readonly IAccountService _accountService;
        private readonly ICharacterSelectionWindowModelUpdatedAction _characterSelectionWindowModelUpdatedAction;
        private readonly CharacterSelectionWindowModel _characterSelectionWindowModel;
        private readonly SessionModel _sessionModel;

        public OpenCharacterSelectionWindowCommand(
            ClientConfig clientConfig,
            LoaderWindow loaderWindow, 
            CharacterSelectionWindow characterSelectionWindow,
            IAccountService accountService,
            ICharacterSelectionWindowModelUpdatedAction characterSelectionWindowModelUpdatedAction,
            CharacterSelectionWindowModel characterSelectionWindowModel,
            SessionModel sessionModel)
        {
            _clientConfig = clientConfig;
            _loaderWindow = loaderWindow;
            _characterSelectionWindow = characterSelectionWindow;
            _accountService = accountService;
            _characterSelectionWindowModelUpdatedAction = characterSelectionWindowModelUpdatedAction;
            _characterSelectionWindowModel = characterSelectionWindowModel;
            _sessionModel = sessionModel;
        }

        private void OpenWindow(ICollection<CharacterClassId> classes, ICollection<CharacterSlot> slots, IView window)
        {
            _loaderWindow.Hide();

            window?.Hide();

            var character = _sessionModel.Character;

            // Occupied slots become entries that carry their character, and creatable classes
            // become entries with no character. Union drops only entries that are equal under
            // SlotInfo's equality. Each entry's sort key is the Order of the CharacterDescription
            // whose UniqueId matches its ClassId, and First throws if a class has no such
            // description.
            _characterSelectionWindowModel.Slots = 
            slots.Where(s => s.Full != null)
                .Select(s => new CharacterSelectionWindowModel.SlotInfo()
                {
                    Character = s.Full.Character, ClassId = s.Full.Character.ClassId.Value
                }
                ).Union(
                    classes.Select(c => new CharacterSelectionWindowModel.SlotInfo()
                    {
                        Character = null, ClassId = c.Value
                    }
                )
            ).OrderBy(c => _clientConfig.CharacterDescription.First(i => i.UniqueId == c.ClassId).Order).ToList();

            // Selects the session character's class if there is one, otherwise the first entry in
            // sorted order. With no slots and no classes the list is empty and indexing it throws.
            _characterSelectionWindowModel.ClassId = character?.ClassId.Value ?? _characterSelectionWindowModel.Slots[0].ClassId;

            _characterSelectionWindowModelUpdatedAction.Dispatch(_characterSelectionWindowModel);
            _characterSelectionWindow.Show();
        }

        /// <summary>
        /// The reason text is not used. Failure only hides the loader and leaves the caller's
        /// window open.
        /// </summary>
        private void OnFailure(string reason)
        {
            _loaderWindow.Hide();
        }

        /// <summary>
        /// The slot request starts only inside the classes success callback, so OpenWindow always
        /// receives both results. The passed window is hidden only on success.
        /// </summary>
        void ICommand<IView>.Execute(IView window)
        {
            _loaderWindow.Show();
            _accountService.GetCreatableClasses(
                classes => _accountService.GetCharacterSlots(
                    slots => OpenWindow(classes, slots, window),
                    () => OnFailure("can't get characters")),
                () => OnFailure("can't get character classes"));
        }
    }
}
