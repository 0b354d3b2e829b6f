/*
 * Reflection helpers that copy named string settings into public fields of a config component.
 * ConvertConfig picks which settings apply and what field name each maps to, and SetFiled parses
 * the string into the field's type.
 */
using System;
using System.Globalization;
using System.Reflection;
using Google.Protobuf.Collections;

namespace Aftermath.Common.ConfigParams.Settings
{
    public static class Utilities
    {
        /// <summary>
        /// Names with no matching field are ignored. int and bool use their standard parsers, and
        /// float uses the invariant culture so "0.5" reads the same on any locale. Any other field
        /// type throws NotImplementedException naming the setting, and text that does not parse
        /// throws from the parser.
        /// </summary>
        public static void SetFiled(string filedName, Type componenType, object component,
            com.solvovel.aftermath.gameconfig.model.game.transport.Setting setting)
        {
            FieldInfo f = componenType.GetField(filedName);
            if (f == null)
                return;

            if (f.FieldType == typeof(int))
            {
                f.SetValue(component, int.Parse(setting.Value));
            }
            else if (f.FieldType == typeof(float))
            {
                f.SetValue(component, float.Parse(setting.Value, CultureInfo.InvariantCulture));
            }
            else if (f.FieldType == typeof(bool))
            {
                f.SetValue(component, bool.Parse(setting.Value));
            }
            else
            {
                throw new NotImplementedException(
                    $"{setting.Name}: type {f.FieldType.Name} is not supported for rules config");
            }
        }

        /// <summary>
        /// Applies only settings whose first dot-separated part equals prefix, writing to the field
        /// named by the second part: with prefix Match, "Match.Duration" sets Duration and
        /// "Grenade.Radius" is skipped.
        /// </summary>
        public static void ConvertConfig(string prefix, Type componenType, object component,
            RepeatedField<com.solvovel.aftermath.gameconfig.model.game.transport.Setting> settings)
        {
            foreach (var setting in settings)
            {
                var split = setting.Name.Split('.');
                if (split[0] == prefix)
                {
                    SetFiled(split[1], componenType, component, setting);
                }
            }
        }
        
        /// <summary>
        /// Uses each setting's full name as the field name, so dotted names find no field and are
        /// skipped.
        /// </summary>
        public static void ConvertConfig(Type componenType, object component,
            RepeatedField<com.solvovel.aftermath.gameconfig.model.game.transport.Setting> settings)
        {
            foreach (var setting in settings)
            {
                SetFiled(setting.Name, componenType, component, setting);
            }
        }
    }
}
