/*
 * Format-string asset used by the float, int, pair and string format adapters; the default "{0}"
 * prints the value's plain text.
 */
using UnityEngine;
using UnityWeld.Binding;

namespace Aftermath.Client.Binding.Adapters
{
    [CreateAssetMenu(menuName = "Unity Weld/Adapter options/Format string adapter")]
    public class FormatStringAdapterOptions : AdapterOptions
    {
        public string Format = "{0}";
    }
}
