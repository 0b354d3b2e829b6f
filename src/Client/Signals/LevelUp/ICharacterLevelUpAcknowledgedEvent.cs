using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.LevelUp
{
    /// <summary>
    /// Listens to CharacterLevelUpAcknowledgedSignal.
    /// </summary>
    public interface ICharacterLevelUpAcknowledgedEvent : IEvent<Character>
    {
    }
}
