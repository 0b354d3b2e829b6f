/*
 * Fallback converter that hands the config text back unchanged as the parameter value.
 */
namespace Aftermath.Client.GamePlay.Hints.ConfigParser.Converters
{
    public class StringConverter : IParameterConverter
    {
        object IParameterConverter.Convert(string value)
        {
            return value;
        }
    }
}
