/*
 * A class-only attribute holding an id string and a params array of default argument values. On
 * every condition shown, the defaults are listed in the same order as that class's constructor
 * parameters.
 */
using System;

namespace Aftermath.Client.GamePlay.Hints.Conditions
{
    [AttributeUsage(AttributeTargets.Class)]
    public class ConditionAttribute : Attribute
    {
        private readonly string _idForMetaConfig;
        private readonly object[] _defaultValues;

        public ConditionAttribute(string idForMetaConfig, params object[] defaultValues)
        {
            _idForMetaConfig = idForMetaConfig;
            _defaultValues = defaultValues;
        }

        public string IdForMetaConfig => _idForMetaConfig;
        public object[] DefaultValues => _defaultValues;
    }
}
