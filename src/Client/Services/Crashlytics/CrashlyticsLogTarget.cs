/*
 * Log sink that forwards each entry's message text, in list order, to the Crashlytics log. Other
 * LogInfo fields are not sent, and disposal does nothing.
 */
using System;
using ZENRIVAN.Logs.Infrastructure;
using System.Collections.Generic;

namespace Aftermath.Client.Services.Crashlytics
{
  public class CrashlyticsLogTarget : ILogTarget, IDisposable
  {
    private readonly ICrashlyticsService _crashlyticsService;
    
    public CrashlyticsLogTarget(ICrashlyticsService crashlyticsService)
    {
      _crashlyticsService = crashlyticsService;
    }

    public void Log(List<LogInfo> logInfos)
    {
      for (int i = 0; i < logInfos.Count; i++)
      {
        Log(logInfos[i]);
      }
    }

    public void Log(LogInfo logInfos)
    {
      _crashlyticsService.Log(logInfos.Message);
    }

    void IDisposable.Dispose()
    {
    }
  }
}
