/*
 * Abstract base for platform back ends that turn registry events and console show, hide and clear
 * requests into native calls. Its constants are handed to the native side at initialization: the
 * listener method the native console calls back and the default gesture name.
 */
using LunarConsolePlugin;
using LunarConsolePluginInternal;

namespace ZENRIVAN.Logs.Extensions.Lunar
{
    public abstract class LunarRegistryDelegate : ICRegistryDelegate
    {
        protected const string NativeListenerCallbackName = "NativeMessageCallback";
        protected const string DefaultGestureName = "SwipeDown";

        public abstract void Initialize(string nativeListenerObjectName);
        public abstract void OnActionRegistered(CRegistry registry, CAction action);
        public abstract void OnActionUnregistered(CRegistry registry, CAction action);
        public abstract void OnVariableRegistered(CRegistry registry, CVar cvar);
        public abstract void OnVariableUpdated(CRegistry registry, CVar cvar);
        public abstract bool ShowConsole();
        public abstract bool HideConsole();
        public abstract bool ClearConsole();
    }
}
