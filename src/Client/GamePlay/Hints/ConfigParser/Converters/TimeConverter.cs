/*
 * Parses a float with invariant culture, multiplies it by 30 and truncates to int: "1.5" gives 45,
 * and unparsable text gives 0.
 */
using System.Globalization;

namespace Aftermath.Client.GamePlay.Hints.ConfigParser.Converters
{
    public class TimeConverter : IParameterConverter
    {
        object IParameterConverter.Convert(string value)
        {
            float.TryParse(value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out var time);
            return (int) (time * 30);
        }
    }
}
