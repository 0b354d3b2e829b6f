/*
 * Maps a bound float onto the options' gradient after scaling it from the range MinValue to
 * MaxValue into 0 to 1.
 */
using UnityEngine;
using UnityWeld.Binding;

namespace Aftermath.Client.Binding.Adapters
{
    [Adapter(typeof(float), typeof(Color), typeof(FloatToColorAdapterOptions))]
    public sealed class FloatToColorAdapter : IAdapter
    {
        public object Convert(object valueIn, AdapterOptions options)
        {
            var floatValue = (float)valueIn;
            var floatToColorOptions = (FloatToColorAdapterOptions)options;
            // For example, MinValue 0, MaxValue 200 and input 50 give (50 - 0) / 200 = 0.25 along
            // the gradient.
            var normalizedValue = (floatValue - floatToColorOptions.MinValue) / (floatToColorOptions.MaxValue - floatToColorOptions.MinValue);
            var color = floatToColorOptions.Gradient.Evaluate(normalizedValue);
            return color;
        }
    }
}
