// Stand-in for UnityWeld's [Binding] attribute (UnityWeld.Binding.Binding): marks view-model
// classes and the properties and methods that views may bind to. The class carries this short
// name (no "Attribute" suffix) because callers also write `using Binding = UnityWeld.Binding.Binding;`.
using System;

namespace UnityWeld.Binding
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Property |
                    AttributeTargets.Method | AttributeTargets.Event)]
    public class Binding : Attribute
    {
    }
}
