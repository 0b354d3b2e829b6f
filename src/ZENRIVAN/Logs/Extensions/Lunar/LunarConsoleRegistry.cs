/*
 * Connects the Lunar console registry to a platform delegate and to messages coming back from the
 * native console. Initialize creates the registry with the delegate, wires the native listener's
 * callback and starts the native side; registrations then flow from registry to delegate, while
 * native messages arrive through LunarNativeCallback and are routed by name to the open, close,
 * action and variable handlers. InitializeVariables scans the assembly of the instance's runtime
 * type by reflection for static CVar fields and registers them. Exceptions in scanning and in
 * handlers are swallowed, so a bad field or message is skipped without reaching the caller.
 */
#region

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using LunarConsolePlugin;
using LunarConsolePluginInternal;
using ZENRIVAN.Common.Unity;
using UnityEngine;

#endregion

namespace ZENRIVAN.Logs.Extensions.Lunar
{
    public class LunarConsoleRegistry : ILunarConsole, IDisposable
    {
        public CRegistry Registry;
        public Action OnConsoleOpened { get; set; }
        public Action OnConsoleClosed { get; set; }
        private LunarRegistryDelegate _lunarRegistryDelegate;
        private IDictionary<string, LunarConsoleNativeMessageHandler> _nativeHandlerLookup;


        /// <summary>
        /// Built lazily on the first native message and reused; keys are the message names sent by
        /// the native console.
        /// </summary>
        private IDictionary<string, LunarConsoleNativeMessageHandler> NativeHandlerLookup
        {
            get
            {
                if (_nativeHandlerLookup != null)
                    return _nativeHandlerLookup;


                _nativeHandlerLookup = new Dictionary<string, LunarConsoleNativeMessageHandler>();
                _nativeHandlerLookup["console_open"] = ConsoleOpenHandler;
                _nativeHandlerLookup["console_close"] = ConsoleCloseHandler;
                _nativeHandlerLookup["console_action"] = ConsoleActionHandler;
                _nativeHandlerLookup["console_variable_set"] = ConsoleVariableSetHandler;


                return _nativeHandlerLookup;
            }
        }

        public virtual void Initialize(LunarRegistryDelegate lunarRegistryDelegate)
        {
            _lunarRegistryDelegate = lunarRegistryDelegate;

            // The registry is given the delegate so that registrations reach the native console
            // through the delegate callbacks.
            Registry = new CRegistry {registryDelegate = _lunarRegistryDelegate};

            // The listener object survives scene loads so native messages still find it, and its
            // callback is set before the native side is started with the object's name.
            UnityEngine.Object.DontDestroyOnLoad(LunarNativeListener.Instance.gameObject);
            LunarNativeListener.Instance.LunarNativeCallback = LunarNativeCallback;
            _lunarRegistryDelegate.Initialize(LunarNativeListener.Instance.name);
        }

        public void Dispose()
        {
            // Repeat calls do nothing; once Registry is null, the register and unregister methods
            // below become no-ops.
            if (Registry == null) return;
            Registry.Destroy();
            Registry = null;
        }

        // ILunarConsole

        public void RegisterConsoleAction(string name, Action action)
        {
            if (Registry != null)
                Registry.RegisterAction(name, action);
        }

        public void UnregisterConsoleAction(Action actionDelegate)
        {
            if (Registry != null)
                Registry.Unregister(actionDelegate);
        }

        public void UnregisterConsoleAction(string name)
        {
            if (Registry != null)
                Registry.Unregister(name);
        }

        public void UnregisterAllConsoleActions(object target)
        {
            if (Registry != null)
                Registry.UnregisterAll(target);
        }

        /// <summary>
        /// This and the show, hide and clear calls use the delegate directly, so Initialize must
        /// have run first.
        /// </summary>
        public void UpdateVariable(CVar cVar)
        {
            _lunarRegistryDelegate.OnVariableUpdated(Registry, cVar);
        }

        public bool ShowConsole()
        {
            return _lunarRegistryDelegate.ShowConsole();
        }

        public bool HideConsole()
        {
            return _lunarRegistryDelegate.HideConsole();
        }

        public bool ClearConsole()
        {
            return _lunarRegistryDelegate.ClearConsole();
        }

        public void InitializeVariables()
        {
            ResolveVariables();
        }

        private void ResolveVariables()
        {
            try
            {
                // `Assembly.GetCallingAssembly` is not used as AOT compilers (e.g. IL2CPP) may
                // optimize it using 'inlining'
                Assembly assembly = GetType().Assembly;
                // Only types marked with CVarContainerAttribute are searched; any exception ends
                // the scan silently, leaving types handled earlier registered.
                List<Type> variableTypes = ReflectionUtils.FindAttributeTypes<CVarContainerAttribute>(assembly);

                foreach (Type variableType in variableTypes) RegisterVariables(variableType);
            }
            catch (Exception)
            {
            }
        }

        private void RegisterVariables(Type type)
        {
            try
            {
                const BindingFlags bindingFlags = BindingFlags.Public |
                                                  BindingFlags.NonPublic |
                                                  BindingFlags.Static
                    ;
                // Public and non-public static fields only; instance fields are never considered.
                FieldInfo[] fields = type.GetFields(bindingFlags);

                if (fields != null && fields.Length > 0)
                    foreach (FieldInfo field in fields)
                    {
                        // CVar is sealed class, `IsSubClass` check not required
                        if (!field.FieldType.IsAssignableFrom(typeof(CVar)))
                            continue;

                        // The type test admits CVar fields and fields of its base types such as
                        // object, so the cast filters out values that are not CVars, and null
                        // fields are skipped.
                        var value = field.GetValue(null) as CVar;
                        if (value == null)
                            continue;

                        CVarValueRange range = ResolveVariableRange(field);
                        // A range from the attribute is applied only to float variables; others
                        // keep their own range.
                        if (range.IsValid && value.Type == CVarType.Float)
                            value.Range = range;

                        // Registering here needs the Registry created in Initialize; without it
                        // the call throws and the catch ends this type's registration.
                        Registry.Register(value);
                    }
            }
            catch (Exception)
            {
            }
        }

        private static CVarValueRange ResolveVariableRange(FieldInfo field)
        {
            try
            {
                // Only the first CVarRangeAttribute is used, inherited ones included.
                var attributes = field.GetCustomAttributes(typeof(CVarRangeAttribute), true);
                if (attributes != null && attributes.Length > 0)
                {
                    var rangeAttribute = attributes[0] as CVarRangeAttribute;
                    if (rangeAttribute != null)
                    {
                        float min = rangeAttribute.min;
                        float max = rangeAttribute.max;

                        // Spans narrower than 1e-05 count as no range: min 0, max 0 gives
                        // Undefined, and so does an inverted pair like min 5, max 1, whose
                        // difference is -4.
                        if (max - min < 1e-05f)
                            return CVarValueRange.Undefined;

                        return new CVarValueRange(min, max);
                    }
                }
            }
            catch (Exception)
            {
            }

            return CVarValueRange.Undefined;
        }

        private void LunarNativeCallback(IDictionary<string, string> data)
        {
            // The message name selects the handler; an empty name or one with no entry in the
            // lookup is ignored.
            string messageName = data["name"];
            if (string.IsNullOrEmpty(messageName))
            {
                return;
            }

            LunarConsoleNativeMessageHandler handler;
            if (!NativeHandlerLookup.TryGetValue(messageName, out handler))
            {
                return;
            }

            try
            {
                // Handler exceptions are swallowed so a bad message cannot propagate back into the
                // listener.
                handler(data);
            }
            catch (Exception)
            {
            }
        }

        private void ConsoleOpenHandler(IDictionary<string, string> data)
        {
            OnConsoleOpened?.Invoke();
        }

        private void ConsoleCloseHandler(IDictionary<string, string> data)
        {
            OnConsoleClosed?.Invoke();
        }

        private void ConsoleActionHandler(IDictionary<string, string> data)
        {
            string idStr;
            if (!data.TryGetValue("id", out idStr))
                return;

            int id;
            // The id must parse as an int; malformed ids, unknown ids or a disposed registry end
            // the handler quietly.
            if (!int.TryParse(idStr, out id))
                return;

            if (Registry == null)
                return;

            CAction action = Registry.FindAction(id);
            if (action == null)
                return;

            try
            {
                action.Execute();
            }
            catch (Exception)
            {
            }
        }

        private void ConsoleVariableSetHandler(IDictionary<string, string> data)
        {
            string idStr, valueStr;
            if (!data.TryGetValue("id", out idStr))
                return;

            if (!data.TryGetValue("value", out valueStr))
                return;

            int id;
            if (!int.TryParse(idStr, out id))
                return;

            if (Registry == null)
                return;

            CVar cVar = Registry.FindVariable(id);
            if (cVar == null)
                return;

            try
            {
                switch (cVar.Type)
                {
                    case CVarType.Boolean:
                        int value;
                        // Booleans arrive as integers: "1" sets true, "0" sets false, and anything
                        // else such as "2" or "true" leaves the value unchanged.
                        if (int.TryParse(valueStr, out value))
                        {
                            if (value == 0 || value == 1)
                            {
                                cVar.BoolValue = value == 1;
                            }
                        }

                        break;
                    case CVarType.Integer:
                        int intValue;
                        if (int.TryParse(valueStr, out intValue))
                            cVar.IntValue = intValue;
                        break;
                    case CVarType.Float:
                        float floatValue;
                        // Parsed with the invariant culture so "1.5" works on any device locale;
                        // "1,5" fails and the value is left alone.
                        if (float.TryParse(valueStr, NumberStyles.Float, CultureInfo.InvariantCulture, out floatValue))
                            cVar.FloatValue = floatValue;
                        break;
                    case CVarType.String:
                        // Strings are stored as received, without parsing.
                        cVar.Value = valueStr;
                        break;
                    default:
                        break;
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
