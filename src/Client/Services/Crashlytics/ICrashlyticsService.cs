/*
 * Crash reporting: set the user id and name, log messages, report non-fatal errors, or force a
 * crash.
 */
namespace Aftermath.Client.Services.Crashlytics {
    public interface ICrashlyticsService {
        void SetUserId(string id);
        void SetUserName(string name);
        void Crash();
        void ThrowNonFatal(string message);
        void Log(string message);
    }
}
