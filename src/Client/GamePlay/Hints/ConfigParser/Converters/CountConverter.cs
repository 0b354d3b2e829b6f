/*
 * Parses an integer count from config text; text that does not parse, such as "abc", yields 0
 * rather than an error.
 */
namespace Aftermath.Client.GamePlay.Hints.ConfigParser.Converters
{
    public class CountConverter : IParameterConverter
    {
        object IParameterConverter.Convert(string value)
        {
            int.TryParse(value, out var time);
            return time;
        }
    }
}
