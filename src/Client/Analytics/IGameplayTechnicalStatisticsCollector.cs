/*
 * Accumulates per-match technical data: traffic sizes, per-tick buffer sizes, lead time, tick
 * time, skipped ticks, and control and end type events. GetStatistics turns it all into one
 * GameplayTechnicalStatistics value.
 */
namespace Aftermath.Client.Analytics
{
    public interface IGameplayTechnicalStatisticsCollector
    {
        GameplayTechnicalStatistics GetStatistics(GameplayTechnicalStatistics.JoystickType controlEndType);
        void InTrafficRecived(int size);
        void OutTrafficSended(int size);
        void TrackGameplayTick(int interpolationBufferSize, int inputBufferSize, int leadTime, float tickTime, int skippedTickCount);
        void TrackMatchEndType(GameplayTechnicalStatistics.EndType endType);
        void TrackControlsStartType(GameplayTechnicalStatistics.JoystickType type);
        void TrackControlsEndType(GameplayTechnicalStatistics.JoystickType type);
        void TrackControlsChange();
    }
}
