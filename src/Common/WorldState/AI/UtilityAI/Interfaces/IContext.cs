namespace Aftermath.Common.WorldState.AI.UtilityAI.Interfaces
{
    /// <summary>
    /// What a utility AI reasons about; actions and considerations cast it to their own context.
    /// </summary>
    public interface IContext
    {
    }
}
