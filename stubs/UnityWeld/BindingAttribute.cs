// Stand-in for UnityWeld's [Binding] attribute (UnityWeld.Binding.BindingAttribute): marks
// view-model classes and the properties and methods that views may bind to.
using System;

namespace UnityWeld.Binding
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Property |
                    AttributeTargets.Method | AttributeTargets.Event)]
    public class BindingAttribute : Attribute
    {
    }
}
