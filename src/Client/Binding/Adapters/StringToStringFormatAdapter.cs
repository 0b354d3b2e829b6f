/*
 * Embeds a bound string into the options' format string, so "Hello, {0}!" with "world" gives
 * "Hello, world!".
 */
using UnityWeld.Binding;

namespace Aftermath.Client.Binding.Adapters
{
    [Adapter(typeof(string), typeof(string), typeof(FormatStringAdapterOptions))]
    public class StringToStringFormatAdapter : IAdapter
    {
        public object Convert(object valueIn, AdapterOptions options)
        {
            string fmt = ((FormatStringAdapterOptions)options).Format;
            return string.Format(fmt, valueIn);
        }
    }
}
