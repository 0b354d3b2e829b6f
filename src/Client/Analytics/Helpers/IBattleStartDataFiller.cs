namespace Aftermath.Client.Analytics.Helpers
{
    /// <summary>
    /// Fills the battle start analytics data from a battle start context.
    /// </summary>
    public interface IBattleStartDataFiller : IDataFiller<AnalyticBattleStartData, BattleStartDataContext>
    {
    }
}
