using Aftermath.Client.Core.Presentation;
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals
{
    /// <summary>
    /// Listens to CharacterLevelUpSignal.
    /// </summary>
    public interface ICharacterLevelUpEvent : IEvent<IView>
    {
    }
}
