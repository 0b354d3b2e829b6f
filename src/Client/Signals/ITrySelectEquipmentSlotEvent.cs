using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals
{
    /// <summary>
    /// Listens to TrySelectEquipmentSlotSignal.
    /// </summary>
    public interface ITrySelectEquipmentSlotEvent : IEvent<TrySelectEquipmentSlotParameters>
    {
    }
}
