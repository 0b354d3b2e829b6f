/*
 * Values grow from Debug at 0 to Exception at 5.
 */
namespace ZENRIVAN.Logs.Infrastructure
{
    public enum LogLevel
    {
        Debug = 0,
        Info = 1,
        Warning = 2,
        Error = 3,
        Assert = 4,
        Exception = 5,
    }
}
