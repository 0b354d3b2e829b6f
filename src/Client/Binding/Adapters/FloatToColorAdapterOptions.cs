/*
 * Asset holding the gradient and input range for FloatToColorAdapter; by default the range is 0 to
 * 1.
 */
using UnityEngine;
using UnityWeld.Binding;

namespace Aftermath.Client.Binding.Adapters
{
    [CreateAssetMenu(menuName = "Unity Weld/Adapter options/Float to color adapter options")]
    public sealed class FloatToColorAdapterOptions : AdapterOptions
    {
        public Gradient Gradient;

        public float MinValue;
        public float MaxValue = 1f;
    }
}
