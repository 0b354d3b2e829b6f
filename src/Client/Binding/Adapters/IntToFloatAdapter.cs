/*
 * Widens a bound int to float; ints above 2^24 in magnitude may lose precision.
 */
using UnityWeld.Binding;

namespace Aftermath.Client.Binding.Adapters
{
    [Adapter(typeof(int), typeof(float))]
    public class IntToFloatAdapter : IAdapter
    {
        public object Convert(object valueIn, AdapterOptions options)
        {
            return (float)(int)(valueIn);
        }
    }
}
