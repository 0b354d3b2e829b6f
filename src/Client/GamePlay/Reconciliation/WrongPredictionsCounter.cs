/*
 * Records the ticks on which a prediction was wrong, each tick once, and counts them over an
 * inclusive tick range until cleared.
 */
using System.Collections.Generic;

namespace Aftermath.Client.GamePlay.Reconciliation
{
  public sealed class WrongPredictionsCounter : IWrongPredictionsCounter
  {
    private readonly List<int> _wrongPredictions = new List<int>();

    public void AddWrongPrediction(int tick)
    {
      if (!_wrongPredictions.Contains(tick))
      {
        _wrongPredictions.Add(tick);
      }
    }

    public int GetWrongPredictionsCount(int startTick, int endTick)
    {
      var result = 0;
      for (var i = 0; i < _wrongPredictions.Count; i++)
      {
        var tick = _wrongPredictions[i];
        // Both ends count, so ticks 5, 7 and 10 with the range 5 to 7 give 2.
        if (tick >= startTick && tick <= endTick)
          result++;
      }

      return result;
    }

    public void ClearCounter()
    {
      _wrongPredictions.Clear();
    }
  }
}
