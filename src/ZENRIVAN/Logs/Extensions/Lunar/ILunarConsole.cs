using System;
using LunarConsolePlugin;

namespace ZENRIVAN.Logs.Extensions.Lunar
{
    /// <summary>
    /// What game code asks of the Lunar console: its open and close hooks, console actions, variable
    /// updates and showing, hiding and clearing the console.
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
