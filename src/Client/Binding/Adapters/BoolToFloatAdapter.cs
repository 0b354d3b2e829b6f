/*
 * Binding adapter mapping a bound bool to 1f for true and 0f for false; a non-bool input throws on
 * the unboxing cast.
 */
using UnityWeld.Binding;

namespace Aftermath.Client.Binding.Adapters
{
    [Adapter(typeof(bool), typeof(float))]
    public class BoolToFloatAdapter : IAdapter
    {
        public object Convert(object valueIn, AdapterOptions options)
        {
            var boolValue = (bool)valueIn;
            return boolValue ? 1f : 0f;
        }
    }
}
