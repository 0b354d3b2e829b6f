using System;
using ZENRIVAN.NativeServices.Internal;
using UnityEngine;

namespace ZENRIVAN.NativeServices
{
    /// <summary>
    /// Entry to the native services plugin: loads Java classes and raises the platform events
    /// (errors, network and configuration changes) that the native side reports.
    /// </summary>
    public static class PlatformManagement
    {
        private const string UtilsClassName = "com.solvovel.nativeservices.Utils";

        private static AndroidJavaClass _utilsClass;

        public static event Action<string> OnPlatformError;
        public static event Action<string> OnNetworkStateChanged;
        public static event Action<string> OnConfigurationChanged;

        public static AndroidJavaClass UtilsClass
        {
            get
            {
                if (_utilsClass == null)
                    _utilsClass = LoadJavaClass(UtilsClassName);
                return _utilsClass;
            }
        }

        /// <summary>
        /// Null when the class can't be loaded (the plugin is not in the build).
        /// </summary>
        public static AndroidJavaClass LoadJavaClass(string className)
        {
            try
            {
                return new AndroidJavaClass(className);
            }
            catch (Exception exception)
            {
                Debug.LogWarning(string.Format("Java class '{0}' can't be loaded: {1}", className, exception.Message));
                return null;
            }
        }

        internal static void OnPlatformErrorEvent(string error)
        {
            var handler = OnPlatformError;
            if (handler != null) handler(error);
        }

        internal static void OnNetworkStateChangedEvent(string state)
        {
            var handler = OnNetworkStateChanged;
            if (handler != null) handler(state);
        }

        internal static void OnConfigurationChangedEvent(string configuration)
        {
            var handler = OnConfigurationChanged;
            if (handler != null) handler(configuration);
        }
    }
}
