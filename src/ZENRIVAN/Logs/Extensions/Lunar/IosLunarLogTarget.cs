/*
 * Bridges the logging system and the Lunar console registry to a native console linked into the
 * iOS binary. Each overridden registry callback and each Log call becomes one P/Invoke into
 * functions resolved from "__Internal", the statically linked native code. Initialize must run
 * first: it gives the native side the listener object's name and callback method name, so native
 * events come back through that object, along with the buffer capacity and trim given to the
 * constructor. Dispose tears the native console down.
 */
#region

using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using LunarConsolePlugin;
using LunarConsolePluginInternal;
using ZENRIVAN.Logs.Infrastructure;
using ZENRIVAN.Logs.Unity;
using UnityEngine;

#endregion

namespace ZENRIVAN.Logs.Extensions.Lunar
{
    public class IosLunarLogTarget : LunarRegistryDelegate, ILogTarget, IDisposable
    {
        /// <summary>
        /// Buffer sizes passed unchanged to the native initializer in Initialize.
        /// </summary>
        private readonly int _capacity;
        private readonly int _trim;

        public IosLunarLogTarget(int capacity, int trim)
        {
            _capacity = capacity;
            _trim = trim;
        }

        [DllImport("__Internal")]
        private static extern void __lunar_console_initialize(string targetName, string methodName, string version,
            int capacity, int trim, string gesture, string settingsJson);

        [DllImport("__Internal")]
        private static extern void __lunar_console_log_message(string message, string stackTrace, int type);

        [DllImport("__Internal")]
        private static extern void __lunar_console_destroy();

        [DllImport("__Internal")]
        private static extern void __lunar_console_action_register(int actionId, string name);

        [DllImport("__Internal")]
        private static extern void __lunar_console_action_unregister(int actionId);

        [DllImport("__Internal")]
        private static extern void __lunar_console_cvar_register(int variableId, string name, string type, string value,
            string defaultValue, int flags, bool hasRange, float min, float max);

        [DllImport("__Internal")]
        private static extern void __lunar_console_cvar_update(int variableId, string value);

        [DllImport("__Internal")]
        private static extern void __lunar_console_show();

        [DllImport("__Internal")]
        private static extern void __lunar_console_hide();

        [DllImport("__Internal")]
        private static extern void __lunar_console_clear();


        public override void Initialize(string nativeListenerObjectName)
        {
            // Settings are sent as JSON of a freshly constructed LunarConsoleSettings, so only its
            // default values reach the native side.
            __lunar_console_initialize(nativeListenerObjectName, NativeListenerCallbackName,
                Constants.Version, _capacity, _trim, DefaultGestureName,
                JsonUtility.ToJson(new LunarConsoleSettings())
            );
        }

        public void Dispose()
        {
            __lunar_console_destroy();
        }

        public override void OnActionRegistered(CRegistry registry, CAction action)
        {
            __lunar_console_action_register(action.Id, action.Name);
        }

        public override void OnActionUnregistered(CRegistry registry, CAction action)
        {
            __lunar_console_action_unregister(action.Id);
        }

        public override void OnVariableRegistered(CRegistry registry, CVar cvar)
        {
            // The type goes over as its enum name string and the flags as their integer value; the
            // range bounds are sent even when HasRange is false.
            __lunar_console_cvar_register(cvar.Id, cvar.Name,
                cvar.Type.ToString(), cvar.Value, cvar.DefaultValue, (int) cvar.Flags,
                cvar.HasRange, cvar.Range.min, cvar.Range.max);
        }

        public override void OnVariableUpdated(CRegistry registry, CVar cvar)
        {
            __lunar_console_cvar_update(cvar.Id, cvar.Value);
        }

        public override bool ShowConsole()
        {
            __lunar_console_show();
            // The native calls return nothing, so success is always reported.
            return true;
        }

        public override bool HideConsole()
        {
            __lunar_console_hide();
            return true;
        }

        public override bool ClearConsole()
        {
            __lunar_console_clear();
            return true;
        }

        public void Log(LogInfo formatedLog)
        {
            // A null stack trace is sent as an empty string, and the log level is mapped to
            // Unity's LogType and passed as its integer.
            __lunar_console_log_message(formatedLog.Message, formatedLog.StackTrace ?? string.Empty,
                (int) formatedLog.LogLevel.GetUnityLogType());
        }

        public void Log(List<LogInfo> formatedLogs)
        {
            // Forwards each entry in list order, one native call per entry.
            int count = formatedLogs.Count;
            for (int i = 0; i < count; i++)
                Log(formatedLogs[i]);
        }
    }
}
