/*
 * Formats a bound float with the options' composite format string, so "{0:0.0}" turns 3.14159 into
 * "3.1".
 */
using UnityWeld.Binding;

namespace Aftermath.Client.Binding.Adapters
{
    [Adapter(typeof(float), typeof(string), typeof(FormatStringAdapterOptions))]
    public sealed class FormatStringAdapter : IAdapter
    {
        public object Convert(object valueIn, AdapterOptions options)
        {
            string fmt = ((FormatStringAdapterOptions)options).Format;
            return string.Format(fmt, valueIn);
        }
    }
}
