/*
 * Pairs the console registry with a log target and prepares the registry in its constructor.
 */
using ZENRIVAN.Logs.Infrastructure;

namespace ZENRIVAN.Logs.Extensions.Lunar
{
    public class LunarTargetContainer
    {
        public LunarTargetContainer(LunarConsoleRegistry lunarConsoleRegistry, LunarRegistryDelegate registryDelegate,
            ILogTarget logTarget)
        {
            LunarConsole = lunarConsoleRegistry;
            LogTarget = logTarget;

            // Initialize must come first, since InitializeVariables registers into the Registry it
            // creates.
            lunarConsoleRegistry.Initialize(registryDelegate);
            lunarConsoleRegistry.InitializeVariables();
        }

        public ILunarConsole LunarConsole { get; private set; }
        public ILogTarget LogTarget { get; private set; }
    }
}
