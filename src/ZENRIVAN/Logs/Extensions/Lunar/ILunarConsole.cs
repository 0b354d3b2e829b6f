using System;
using LunarConsolePlugin;

namespace ZENRIVAN.Logs.Extensions.Lunar
{
    /// <summary>
    /// The in-game debug console as game code sees it: actions to run from it, variables to show,
    /// and its window.
    /// </summary>
    public interface ILunarConsole
    {
        Action OnConsoleOpened { get; set; }
        Action OnConsoleClosed { get; set; }

        void RegisterConsoleAction(string name, Action action);
        void UnregisterConsoleAction(Action actionDelegate);
        void UnregisterConsoleAction(string name);
        void UnregisterAllConsoleActions(object target);
        void UpdateVariable(CVar cVar);

        bool ShowConsole();
        bool HideConsole();
        bool ClearConsole();
    }
}
