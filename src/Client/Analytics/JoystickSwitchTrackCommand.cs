/*
 * Command that adds one to the collector's ControlsChange counter each time it executes.
 */
using Aftermath.IoC.Commands;

namespace Aftermath.Client.Analytics
{
    public class JoystickSwitchTrackCommand : ICommand
    {
        private readonly IGameplayTechnicalStatisticsCollector _collector;

        public JoystickSwitchTrackCommand(IGameplayTechnicalStatisticsCollector collector)
        {
            _collector = collector;
        }

        public void Execute()
        {
            _collector.TrackControlsChange();
        }
    }
}
