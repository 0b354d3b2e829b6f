/*
 * Parses config text into a value of the enum type given at construction; Enum.Parse is
 * case-sensitive here and throws on a name the enum lacks.
 */
using System;

namespace Aftermath.Client.GamePlay.Hints.ConfigParser.Converters
{
    public class EnumConverter : IParameterConverter
    {
        private readonly Type _enumType;

        public EnumConverter(Type enumType)
        {
            _enumType = enumType;
        }

        object IParameterConverter.Convert(string value)
        {
            return Enum.Parse(_enumType, value);
        }
    }
}
