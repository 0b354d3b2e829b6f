/*
 * Divides the sum of the Combined values by the sum of the weights.
 */
using System.Collections.Generic;
using Aftermath.Common.WorldState.AI.UtilityAI.Interfaces;

namespace Aftermath.Common.WorldState.AI.UtilityAI.Measures
{
    /// <summary>
    /// The weighted mean of the values: each value counts as much as its weight.
    /// </summary>
    public class WeightedMetrics : IMeasure
    {
        public MeasureMethods Type
        {
            get { return MeasureMethods.DefaultWeight; }
        }

        public float Calculate(IList<Utility> elements)
        {
            var sum = 0f;
            var weights = 0f;
            for (var i = 0; i < elements.Count; i++)
            {
                sum += elements[i].Combined;
                weights += elements[i].Weight;
            }

            // When the total weight is zero or less, which includes an empty list, the result is 0
            // rather than a division by zero.
            return weights > 0f ? sum / weights : 0f;
        }

        public IMeasure Clone()
        {
            return new WeightedMetrics();
        }
    }
}
