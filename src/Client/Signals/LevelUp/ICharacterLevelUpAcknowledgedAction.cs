using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.LevelUp
{
    /// <summary>
    /// Dispatches CharacterLevelUpAcknowledgedSignal.
    /// </summary>
    public interface ICharacterLevelUpAcknowledgedAction : IAction<Character>
    {
    }
}
