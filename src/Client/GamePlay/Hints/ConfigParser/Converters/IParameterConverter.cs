/*
 * Turns a string parameter from the hints config into a typed object.
 */
namespace Aftermath.Client.GamePlay.Hints.ConfigParser.Converters
{
    public interface IParameterConverter
    {
        object Convert(string value);
    }
}
