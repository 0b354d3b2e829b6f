using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals
{
    /// <summary>
    /// Dispatches TrySelectEquipmentSlotSignal.
    /// </summary>
    public interface ITrySelectEquipmentSlotAction : IAction<TrySelectEquipmentSlotParameters>
    {
    }
}
