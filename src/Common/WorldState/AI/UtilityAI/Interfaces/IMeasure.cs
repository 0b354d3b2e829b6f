/*
 * Cloneable measure that reduces a list of utilities to one float, tagged by MeasureMethods.
 */
using System.Collections.Generic;

namespace Aftermath.Common.WorldState.AI.UtilityAI.Interfaces
{
    public interface IMeasure : IClone<IMeasure> {
        MeasureMethods Type {
            get;
        }
        float Calculate(IList<Utility> elements);
    }
}
