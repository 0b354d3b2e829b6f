/*
 * Turns on Crashlytics debug mode at start and uses the advertising identifier, once it arrives,
 * as the user id. The public methods trigger an unhandled exception, a non-fatal report and a log
 * message, each from a freshly started thread rather than Unity's main thread.
 */
using System.Threading;
using ZENRIVAN.NativeServices.Extensions.Crashlytics;
using UnityEngine;

public class CrashlyticsTestScript : MonoBehaviour
{
    void Start()
    {
        ZENRIVAN.NativeServices.Extensions.Crashlytics.Crashlytics.DebugMode = true;
        Application.RequestAdvertisingIdentifierAsync(
            (id, enable, msg) =>
            {
                // Null or empty identifiers are skipped, so no blank user id is sent.
                if (!string.IsNullOrEmpty(id))
                    new Thread(() => ZENRIVAN.NativeServices.Extensions.Crashlytics.Crashlytics.SetUserId(id)).Start();
            }
        );
    }

    public void TestCrash()
    {
        new Thread(() => { throw new System.Exception("Unity exception"); }).Start();
    }

    public void TestNonFatal()
    {
        new Thread(() =>
        {
            ZENRIVAN.NativeServices.Extensions.Crashlytics.Crashlytics.ThrowNonFatal(
                new System.Exception("Test non fatal"));
        }).Start();
    }

    public void TestLog()
    {
        new Thread(() => ZENRIVAN.NativeServices.Extensions.Crashlytics.Crashlytics.Log("Test message")).Start();
    }
}
