/*
 * Turns a bound float into a bool by comparing it with a threshold. Options can use the value's
 * absolute value, switch to below-threshold, and count exact equality as true.
 */
using System;
using UnityWeld.Binding;

namespace Aftermath.Client.Binding.Adapters
{
    [Adapter(typeof(float), typeof(bool), typeof(ThresholdAdapterOptions))]
    public sealed class ThresholdAdapter : IAdapter
    {
        public object Convert(object valueIn, AdapterOptions options)
        {
            var threshold = ((ThresholdAdapterOptions)options).Threshold;
            var absoluteInput = ((ThresholdAdapterOptions)options).AbsoluteInput;
            var inverseOutput = ((ThresholdAdapterOptions)options).InverseOutput;
            var includeBorder = ((ThresholdAdapterOptions)options).IncludeBorder;
            var inputFloat = (float)valueIn;

            if (absoluteInput)
            {
                inputFloat = Math.Abs(inputFloat);
            }

            // With threshold 0.5 and absolute input, -0.7 is true because 0.7 > 0.5, but false
            // with inverse output; 0.5 itself is true only when IncludeBorder is set.
            var result = inverseOutput ? inputFloat < threshold : inputFloat > threshold;

            if (includeBorder)
            {
                result |= inputFloat.Equals(threshold);
            }

            return result;
        }
    }
}
