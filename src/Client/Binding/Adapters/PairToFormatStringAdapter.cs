/*
 * Formats a bound key/value pair with the key as {0} and the value as {1}, so "{0}: {1}" gives
 * "Gold: 50".
 */
using System.Collections.Generic;
using UnityWeld.Binding;

namespace Aftermath.Client.Binding.Adapters
{
    [Adapter(typeof(KeyValuePair<object, object>), typeof(string), typeof(FormatStringAdapterOptions))]
    public sealed class PairToFormatStringAdapter : IAdapter
    {
        public object Convert(object valueIn, AdapterOptions options)
        {
            // Unboxing needs exactly KeyValuePair<object, object>, and any other type arguments
            // throw InvalidCastException.
            var pair = (KeyValuePair<object, object>)(valueIn);
            var fmt = ((FormatStringAdapterOptions)options).Format;
            return string.Format(fmt, pair.Key, pair.Value);
        }
    }
}
