// Stand-in for UnityWeld's [Binding] attribute (UnityWeld.Binding.BindingAttribute): marks view-model
// classes and the properties and methods that views may bind to. Callers write [Binding] inside
// namespaces that hold a namespace named Binding, which the compiler passes over for the
// BindingAttribute name; others write `using Binding = UnityWeld.Binding.Binding;`, hence the
// short-named class as well.
using System;

namespace UnityWeld.Binding
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Property |
                    AttributeTargets.Method | AttributeTargets.Event)]
    public class BindingAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Property |
                    AttributeTargets.Method | AttributeTargets.Event)]
    public class Binding : BindingAttribute
    {
    }
}
