/*
 * Starts the AppsFlyer SDK at construction with the configured dev key and the running app's
 * bundle identifier.
 */
using Aftermath.ClientConfigs;
using UnityEngine;

namespace Aftermath.Client.Analytics
{
    public sealed class AppsFlyerService
    {
        public AppsFlyerService(AppsFlyerConfigs config)
        {
            AppsFlyer.setAppsFlyerKey(config.DevKey);
            AppsFlyer.setAppID(Application.identifier);
            AppsFlyer.init(config.DevKey, "AppsFlyerTrackerCallbacks");
        }
    }
}
