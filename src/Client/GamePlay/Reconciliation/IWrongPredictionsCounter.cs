/*
 * Counts wrong predictions per tick, can be queried over a tick range, and can be cleared.
 */
namespace Aftermath.Client.GamePlay.Reconciliation
{
    public interface IWrongPredictionsCounter
    {
        void AddWrongPrediction(int tick);

        int GetWrongPredictionsCount(int startTick, int endTick);

        void ClearCounter();
    }
}
