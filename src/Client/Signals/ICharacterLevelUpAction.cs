using Aftermath.Client.Core.Presentation;
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals
{
    /// <summary>
    /// Dispatches CharacterLevelUpSignal.
    /// </summary>
    public interface ICharacterLevelUpAction : IAction<IView>
    {
    }
}
