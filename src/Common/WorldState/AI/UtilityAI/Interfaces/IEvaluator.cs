/*
 * Evaluate maps a float x to a float; the evaluator also exposes points A and B, the x and y
 * bounds as values and as intervals, and a settable inversion flag.
 */
using Volatile;

namespace Aftermath.Common.WorldState.AI.UtilityAI.Interfaces {
    public interface IEvaluator {
        Vector2 PtA { get; }
        Vector2 PtB { get; }
        float MinX { get; }
        float MaxX { get; }
        float MinY { get; }
        float MaxY { get; }
        Utils.Interval<float> XInterval { get; }
        Utils.Interval<float> YInterval { get; }
        bool IsInverted { get; set; }
        float Evaluate(float x);
    }
}
