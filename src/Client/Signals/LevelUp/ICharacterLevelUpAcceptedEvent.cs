using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.LevelUp
{
    /// <summary>
    /// Listens to CharacterLevelUpAcceptedSignal.
    /// </summary>
    public interface ICharacterLevelUpAcceptedEvent : IEvent<Character>
    {
    }
}
