/*
 * A Unity property attribute that carries an optional enum name, left null by the parameterless
 * constructor.
 */
using UnityEngine;

namespace Aftermath.Client.Core.Common
{
    public sealed class EnumFlagAttribute : PropertyAttribute
    {
        public string EnumName;

        public EnumFlagAttribute() { }
        public EnumFlagAttribute(string name)
        {
            EnumName = name;
        }
    }
}
