/*
 * Holds what the parser needs to build one condition type from config: its id, the class, and
 * per-parameter name, type, default and converter arrays that share one index.
 */
using System;
using Aftermath.Client.GamePlay.Hints.ConfigParser.Converters;

namespace Aftermath.Client.GamePlay.Hints.ConfigParser
{
    public class ConditionInfo
    {
        public string IdForMetaConfig;
        public Type Type;

        public string[] ParameterNames;
        public Type[] ParameterTypes;
        public object[] ParameterDefaultValues;
        public IParameterConverter[] ParameterConverters; // порядок значений совпадает с порядком парамеметров в конструкторе
    }
}
