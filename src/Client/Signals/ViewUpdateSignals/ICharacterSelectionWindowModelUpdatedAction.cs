using Aftermath.Client.Models;
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.ViewUpdateSignals
{
    /// <summary>
    /// Dispatches CharacterSelectionWindowModelUpdatedSignal.
    /// </summary>
    public interface ICharacterSelectionWindowModelUpdatedAction : IAction<CharacterSelectionWindowModel>
    {
    }
}
