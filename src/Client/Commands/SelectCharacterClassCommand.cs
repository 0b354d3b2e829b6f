/*
 * Stores the chosen class id on the shared character selection model and broadcasts the model so
 * the selection window can refresh. The id is stored as given, including null, with no check that
 * such a class exists.
 */
using Aftermath.Client.Models;
using Aftermath.Client.Signals.ViewUpdateSignals;
using Aftermath.IoC.Commands;

namespace Aftermath.Client.Commands
{
	public sealed class SelectCharacterClassCommand : ICommand<string>
	{
		private readonly CharacterSelectionWindowModel _characterSelectionWindowModel;
		private readonly ICharacterSelectionWindowModelUpdatedAction _characterSelectionWindowModelUpdatedAction;

		public SelectCharacterClassCommand(CharacterSelectionWindowModel characterSelectionWindowModel, ICharacterSelectionWindowModelUpdatedAction characterSelectionWindowModelUpdatedAction)
		{
			_characterSelectionWindowModel = characterSelectionWindowModel;
			_characterSelectionWindowModelUpdatedAction = characterSelectionWindowModelUpdatedAction;
		}

		public void Execute(string classId)
		{
			// Any earlier choice is overwritten, and choosing the same class again still
			// broadcasts.
			_characterSelectionWindowModel.ClassId = classId;
			_characterSelectionWindowModelUpdatedAction.Dispatch(_characterSelectionWindowModel);
		}
	}
}
