/*
 * Reduces a list of utilities to its largest Combined value.
 */
using System.Collections.Generic;
using Aftermath.Common.WorldState.AI.UtilityAI.Interfaces;

namespace Aftermath.Common.WorldState.AI.UtilityAI.Measures
{
    /// <summary>
    /// The greatest weighted value, so the strongest single reason decides.
    /// </summary>
    public class MaxWeightMeasure : IMeasure
    {
        public MeasureMethods Type
        {
            get { return MeasureMethods.MaxWeight; }
        }

        public float Calculate(IList<Utility> elements)
        {
            // The search starts at zero, so an empty list, or one where no Combined value is above
            // zero, gives 0. For example, Combined values of 0.3 and 0.7 give 0.7.
            var max = 0f;
            for (var i = 0; i < elements.Count; i++)
            {
                if (elements[i].Combined > max)
                {
                    max = elements[i].Combined;
                }
            }

            return max;
        }

        public IMeasure Clone()
        {
            return new MaxWeightMeasure();
        }
    }
}
