/*
 * Tracks the local tick and a predicted server tick seeded by InitServerTime; GameTickShift can be
 * adjusted.
 */
namespace Aftermath.Client.GamePlay.Core
{
    public interface IGameTickService
    {
        int GameTickShift { get; set; }
        int CurrentLocalTick { get; }
        int PredictedCurrentServerTick { get; }
        void InitServerTime(int serverTick);
        void Tick();
    }
}
