/*
 * Turns config text into a bool: "1" or "true" in any letter case gives true, and anything else
 * gives false.
 */
namespace Aftermath.Client.GamePlay.Hints.ConfigParser.Converters
{
    public class BoolConverter : IParameterConverter
    {
        object IParameterConverter.Convert(string value)
        {
            value = value.ToLower();
            return value == "1" || value == "true";
        }
    }
}
