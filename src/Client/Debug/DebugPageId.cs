/*
 * Identifies the pages a debug panel can show.
 */
namespace Aftermath.Client.Debug
{
    public enum DebugPageId
    {
        Blank,
        Quality,
        CharacterInfo
    }
}
