using Aftermath.Client.GamePlay.Views;
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals
{
    /// <summary>
    /// Dispatches CharacterStateInvalidatedSignal.
    /// </summary>
    public interface ICharacterStateInvalidatedAction : IAction<CharacterParameters>
    {
    }
}
