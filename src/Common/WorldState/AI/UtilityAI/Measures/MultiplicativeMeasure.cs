using System.Collections.Generic;
using Aftermath.Common.WorldState.AI.UtilityAI.Interfaces;

namespace Aftermath.Common.WorldState.AI.UtilityAI.Measures
{
    /// <summary>
    /// The product of the values, so any zero vetoes the whole; an empty list gives zero.
    /// </summary>
    public class MultiplicativeMeasure : IMeasure
    {
        public MeasureMethods Type
        {
            get { return MeasureMethods.Multiply; }
        }

        public float Calculate(IList<Utility> elements)
        {
            if (elements.Count == 0)
            {
                return 0f;
            }

            var product = 1f;
            for (var i = 0; i < elements.Count; i++)
            {
                product *= elements[i].Value;
            }

            return product;
        }

        public IMeasure Clone()
        {
            return new MultiplicativeMeasure();
        }
    }
}
