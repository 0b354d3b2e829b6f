// Stand-in for UnityWeld's [Adapter] attribute (UnityWeld.Binding.AdapterAttribute): declares the
// value type an IAdapter takes, the type it gives, and the AdapterOptions type it reads.
using System;

namespace UnityWeld.Binding
{
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class AdapterAttribute : Attribute
    {
        public AdapterAttribute(Type fromType, Type toType, Type optionsType = null)
        {
            InputType = fromType;
            OutputType = toType;
            OptionsType = optionsType;
        }

        public Type InputType { get; private set; }
        public Type OutputType { get; private set; }
        public Type OptionsType { get; private set; }
    }
}
