/*
 * Polls once per tick for a daily reset moment and dispatches the progress-reset action once when
 * that moment passes. Nothing fires until SetTime arms it, and after firing it stays idle until
 * SetTime is called again.
 */
using System;
using Aftermath.Client.Signals;
using Zenject;

namespace Aftermath.Client.Services
{
  public sealed class DailyMatchesProgressResetService : ITickable
  {
    private readonly IDailyMatchesProgressResetAction _dailyMatchesProgressResetAction;

    private DateTime _resetTime;
    private bool _elapsed = true;

    public DailyMatchesProgressResetService(IDailyMatchesProgressResetAction dailyMatchesProgressResetAction)
    {
      _dailyMatchesProgressResetAction = dailyMatchesProgressResetAction;
    }

    public DateTime ResetTime
    {
      get { return _resetTime; }
    }

    public void SetTime(DateTime resetTime)
    {
      _resetTime = resetTime;
      _elapsed = false;
    }

    private void OnElapsed()
    {
      _elapsed = true;
      _dailyMatchesProgressResetAction.Dispatch();
    }

    public void Tick()
    {
      if (_elapsed)
      {
        return;
      }

      // Fires when the local clock reaches or passes the reset time; a reset time already in the
      // past fires on the next tick.
      if (_resetTime - DateTime.Now <= TimeSpan.Zero)
      {
        OnElapsed();
      }
    }
  }
}
