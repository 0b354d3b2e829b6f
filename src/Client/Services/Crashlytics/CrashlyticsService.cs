/*
 * Instance wrapper over the static native Crashlytics API, so callers can depend on
 * ICrashlyticsService; each method forwards its call directly.
 */
using System;
using ZENRIVAN.NativeServices.Extensions.Crashlytics;

namespace Aftermath.Client.Services.Crashlytics
{
  public class CrashlyticsService : ICrashlyticsService
  {
    public void SetUserId(string id)
    {
      ZENRIVAN.NativeServices.Extensions.Crashlytics.Crashlytics.SetUserId(id);
    }

    public void SetUserName(string name)
    {
      ZENRIVAN.NativeServices.Extensions.Crashlytics.Crashlytics.SetUserName(name);
    }
    
    public void Crash()
    {
      ZENRIVAN.NativeServices.Extensions.Crashlytics.Crashlytics.Crash();
    }

    public void ThrowNonFatal(string message)
    {
      // The native call takes an exception, so the message is wrapped in a new Exception that is
      // created but not thrown here.
      var exception = new Exception(message);
      ZENRIVAN.NativeServices.Extensions.Crashlytics.Crashlytics.ThrowNonFatal(exception);
    }

    public void Log(string message)
    {
      ZENRIVAN.NativeServices.Extensions.Crashlytics.Crashlytics.Log(message);
    }
  }
}
