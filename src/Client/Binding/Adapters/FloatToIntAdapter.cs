/*
 * Converts a bound float to int by truncating toward zero, so 2.7 becomes 2 and -2.7 becomes -2.
 */
using UnityWeld.Binding;

namespace Aftermath.Client.Binding.Adapters
{
    [Adapter(typeof(float), typeof(int))]
    public class FloatToIntAdapter : IAdapter
    {
        public object Convert(object valueIn, AdapterOptions options)
        {
            return (int)(float)(valueIn);
        }
    }
}
