using Aftermath.Client.Models;
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.ViewUpdateSignals
{
    /// <summary>
    /// Dispatches CharacterModelUpdatedSignal.
    /// </summary>
    public interface ICharacterModelUpdatedAction : IAction<CharacterModel>
    {
    }
}
