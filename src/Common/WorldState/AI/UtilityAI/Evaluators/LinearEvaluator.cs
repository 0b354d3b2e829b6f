/*
 * Maps a raw input to a score along the line from PtA to PtB. The input is clamped to the x range
 * and the output to the y range before any inversion.
 */
using Aftermath.Common.WorldState.AI.UtilityAI.Interfaces;
using Aftermath.Common.WorldState.AI.UtilityAI.Utils;
using Volatile;

namespace Aftermath.Common.WorldState.AI.UtilityAI.Evaluators
{
    /// <summary>
    /// A straight line through two points; x is clamped to the points' range, and an inverted
    /// evaluator mirrors the result within the y range.
    /// </summary>
    public class LinearEvaluator : IEvaluator
    {
        public LinearEvaluator(Vector2 ptA, Vector2 ptB)
        {
            PtA = ptA;
            PtB = ptB;
            XInterval = new Interval<float>(ptA.x, ptB.x);
            YInterval = new Interval<float>(ptA.y, ptB.y);
        }

        public Vector2 PtA { get; private set; }
        public Vector2 PtB { get; private set; }
        public float MinX { get { return XInterval.LowerBound; } }
        public float MaxX { get { return XInterval.UpperBound; } }
        public float MinY { get { return YInterval.LowerBound; } }
        public float MaxY { get { return YInterval.UpperBound; } }
        public Interval<float> XInterval { get; private set; }
        public Interval<float> YInterval { get; private set; }
        public bool IsInverted { get; set; }

        public float Evaluate(float x)
        {
            var dx = PtB.x - PtA.x;
            float y;
            // A vertical line becomes a step at PtA.x: inputs below it give PtA.y, and inputs at
            // or above it give PtB.y.
            if (dx == 0f)
            {
                y = x < PtA.x ? PtA.y : PtB.y;
            }
            else
            {
                var cx = XInterval.Clamp(x);
                // For example, with A at (0, 0) and B at (10, 1), x = 4 gives 0.4, and x = 15 is
                // clamped to 10 and gives 1.
                y = PtA.y + (cx - PtA.x) * (PtB.y - PtA.y) / dx;
            }

            y = YInterval.Clamp(y);
            // Mirrors within the y range. With a range of 0 to 1, a score of 0.4 becomes 0.6.
            return IsInverted ? MaxY + MinY - y : y;
        }
    }
}
