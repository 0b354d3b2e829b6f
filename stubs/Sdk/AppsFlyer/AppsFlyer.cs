// Stand-in for the AppsFlyer SDK's AppsFlyer class (install attribution). Nothing is reported
// anywhere; it keeps the keys it is given.
public static class AppsFlyer
{
    public static string DevKey { get; private set; }
    public static string AppId { get; private set; }
    public static string CallbackObjectName { get; private set; }
    public static bool IsInitialized { get; private set; }

    public static void setAppsFlyerKey(string key)
    {
        DevKey = key;
    }

    public static void setAppID(string appId)
    {
        AppId = appId;
    }

    public static void init(string devKey, string callbackObjectName)
    {
        DevKey = devKey;
        CallbackObjectName = callbackObjectName;
        IsInitialized = true;
    }
}
