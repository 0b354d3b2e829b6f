/*
 * Marks a selector class with the source type it reads, the type it yields and its parameters
 * component type; subclasses do not inherit it.
 */
using System;

namespace Aftermath.Client.Binding.Selectors
{
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class ViewModelSelectorAttribute : Attribute
    {
        public ViewModelSelectorAttribute(Type srcType, Type dstType, Type parametersType)
        {
            this.SrcType = srcType;  
            this.DstType = dstType;
            this.ParametersType = parametersType;
        }

        public Type SrcType { get; private set; }
        public Type DstType { get; private set; }
        public Type ParametersType { get; private set; }
    }
}
