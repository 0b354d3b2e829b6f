/*
 * Upper-cases a bound string using the current culture's rules; a null input throws when ToUpper
 * is called.
 */
using UnityWeld.Binding;

namespace Aftermath.Client.Binding.Adapters
{
    [Adapter(typeof(string), typeof(string))]
    public sealed class FormatStringToUpperCaseAdapter : IAdapter
    {
        public object Convert(object valueIn, AdapterOptions options)
        {
            var inputString = ((string)valueIn).ToUpper();
            return inputString;
        }
    }
}
