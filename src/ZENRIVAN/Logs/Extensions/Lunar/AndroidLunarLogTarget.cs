/*
 * Bridges the console registry and the logging pipeline to a Java console class over JNI.
 * Initialize queues the creation of the Java class handle and its init call. Every later call,
 * whether from registry callbacks, console commands or Log, is queued through CallPlugin and
 * silently dropped whenever the handle is null, such as after Dispose. The handle is only read and
 * written inside dispatched work, so all access to it happens on the dispatcher's thread.
 */
#region

using System;
using System.Collections.Generic;
using LunarConsolePlugin;
using LunarConsolePluginInternal;
using ZENRIVAN.Logs.Infrastructure;
using ZENRIVAN.Logs.Unity;
using UnityEngine;

#endregion

namespace ZENRIVAN.Logs.Extensions.Lunar
{
    /// <summary>
    /// Forwards log messages and registry events to the native Android console plugin through
    /// JNI; the Java side owns the console UI and the log storage. Calls run on the JNI thread of
    /// JniDispatcher, in the order they were made.
    /// </summary>
    public class AndroidLunarLogTarget : LunarRegistryDelegate, ILogTarget, IDisposable
    {
        private const string PluginClassName = "spacemadness.com.lunarconsole.console.ConsolePlugin";

        private readonly int _capacity;
        private readonly int _trim;
        private AndroidJavaClass _pluginClass;

        public AndroidLunarLogTarget(int capacity, int trim)
        {
            _capacity = capacity;
            _trim = trim;
        }

        public override void Initialize(string nativeListenerObjectName)
        {
            JniDispatcher.Initialize();
            // Serialized before dispatch, so the queued work captures only the JSON string, and
            // the settings object holds just its field defaults.
            var settingsJson = JsonUtility.ToJson(new LunarConsoleSettings());
            JniDispatcher.Dispatch(() =>
            {
                _pluginClass = new AndroidJavaClass(PluginClassName);
                // The arguments are positional and must match the Java init method: listener
                // object, callback name, version, capacity, trim, gesture and settings.
                _pluginClass.CallStatic("init", nativeListenerObjectName, NativeListenerCallbackName, Constants.Version,
                    _capacity, _trim, DefaultGestureName, settingsJson);
            });
        }

        public void Dispose()
        {
            JniDispatcher.Dispatch(() =>
            {
                if (_pluginClass == null)
                    return;

                // The Java instance is destroyed before the class handle is released, and the
                // handle is then cleared so later calls do nothing.
                _pluginClass.CallStatic("destroyInstance");
                _pluginClass.Dispose();
                _pluginClass = null;
            });
        }

        public override void OnActionRegistered(CRegistry registry, CAction action)
        {
            CallPlugin("registerAction", action.Id, action.Name);
        }

        public override void OnActionUnregistered(CRegistry registry, CAction action)
        {
            CallPlugin("unregisterAction", action.Id);
        }

        public override void OnVariableRegistered(CRegistry registry, CVar cvar)
        {
            // The variable type is sent as its name and the flags as an int.
            CallPlugin("registerVariable", cvar.Id, cvar.Name, cvar.Type.ToString(), cvar.Value, cvar.DefaultValue,
                (int) cvar.Flags, cvar.HasRange, cvar.Range.min, cvar.Range.max);
        }

        public override void OnVariableUpdated(CRegistry registry, CVar cvar)
        {
            CallPlugin("updateVariable", cvar.Id, cvar.Value);
        }

        public override bool ShowConsole()
        {
            // Returns true at once, before the queued call has run.
            CallPlugin("show");
            return true;
        }

        public override bool HideConsole()
        {
            CallPlugin("hide");
            return true;
        }

        public override bool ClearConsole()
        {
            CallPlugin("clear");
            return true;
        }

        public void Log(LogInfo formatedLog)
        {
            // A null stack trace is sent as an empty string.
            CallPlugin("logMessage", formatedLog.Message, formatedLog.StackTrace ?? string.Empty,
                (int) formatedLog.LogLevel.GetUnityLogType());
        }

        public void Log(List<LogInfo> formatedLogs)
        {
            int count = formatedLogs.Count;
            for (int i = 0; i < count; i++)
                Log(formatedLogs[i]);
        }

        private void CallPlugin(string methodName, params object[] args)
        {
            JniDispatcher.Dispatch(() =>
            {
                if (_pluginClass != null)
                    _pluginClass.CallStatic(methodName, args);
            });
        }
    }
}
