namespace Aftermath.Common.WorldState
{
    /// <summary>
    /// Entity ids of the random streams; the world entity (id 1) holds the match's stream.
    /// </summary>
    public enum SystemRandomId
    {
        RuleBookId = 1
    }
}
