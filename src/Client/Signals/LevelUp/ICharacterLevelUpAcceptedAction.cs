using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.LevelUp
{
    /// <summary>
    /// Dispatches CharacterLevelUpAcceptedSignal.
    /// </summary>
    public interface ICharacterLevelUpAcceptedAction : IAction<Character>
    {
    }
}
