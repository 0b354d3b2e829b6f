using Aftermath.Client.Models.LevelUp;
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.ViewUpdateSignals
{
    /// <summary>
    /// Dispatches LevelUpWindowModelUpdatedSignal.
    /// </summary>
    public interface ILevelUpWindowModelUpdatedAction : IAction<LevelUpWindowModel>
    {
    }
}
