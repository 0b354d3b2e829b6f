namespace LunarConsolePluginInternal
{
    /// <summary>
    /// Actions report both register and unregister; variables report register and update, with no
    /// unregister.
    /// </summary>
    public interface ICRegistryDelegate {
        void OnActionRegistered ( CRegistry registry, CAction action );
        void OnActionUnregistered ( CRegistry registry, CAction action );
        void OnVariableRegistered ( CRegistry registry, LunarConsolePlugin.CVar cvar );
        void OnVariableUpdated ( CRegistry registry, LunarConsolePlugin.CVar cvar );
    }

    internal delegate bool CActionFilter( CAction action );
}
