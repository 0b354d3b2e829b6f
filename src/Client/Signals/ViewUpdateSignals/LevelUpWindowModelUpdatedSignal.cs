/*
 * Declares a signal carrying a LevelUpWindowModel, exposed through its event and action interfaces
 * for subscribers.
 */
using Aftermath.Client.Models.LevelUp;
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.ViewUpdateSignals
{
    public sealed class LevelUpWindowModelUpdatedSignal : Signal<LevelUpWindowModel>, ILevelUpWindowModelUpdatedEvent,
        ILevelUpWindowModelUpdatedAction
    {
    }
}
