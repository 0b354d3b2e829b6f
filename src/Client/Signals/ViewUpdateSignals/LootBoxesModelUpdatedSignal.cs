/*
 * Declares a signal carrying a LootBoxesModel, exposed through its event and action interfaces.
 */
using Aftermath.Client.Models;
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.ViewUpdateSignals
{
    public sealed class LootBoxesModelUpdatedSignal : Signal<LootBoxesModel>, ILootBoxesModelUpdatedEvent,
        ILootBoxesModelUpdatedAction
    {
    }
}
