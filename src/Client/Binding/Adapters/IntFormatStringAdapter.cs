/*
 * Formats a bound int with the options' format string, so "{0:N0}" turns 12345 into "12,345" under
 * an en-US culture.
 */
using UnityWeld.Binding;

namespace Aftermath.Client.Binding.Adapters
{
    [Adapter(typeof(int), typeof(string), typeof(FormatStringAdapterOptions))]
    public class IntFormatStringAdapter : IAdapter
    {
        public object Convert(object valueIn, AdapterOptions options)
        {
            string fmt = ((FormatStringAdapterOptions)options).Format;
            return string.Format(fmt, valueIn);
        }
    }
}
