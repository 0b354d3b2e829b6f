namespace Aftermath.Common.WorldState.AI.UtilityAI
{
    /// <summary>
    /// A consideration's score: a value in 0..1 and the weight it is given.
    /// </summary>
    public struct Utility
    {
        public readonly float Value;
        public readonly float Weight;

        public Utility(float value, float weight)
        {
            Value = value < 0f ? 0f : (value > 1f ? 1f : value);
            Weight = weight;
        }

        /// <summary>
        /// The value scaled by its weight, which options are compared by.
        /// </summary>
        public float Combined
        {
            get { return Value * Weight; }
        }

        public static Utility GetZeroUtility(float weight)
        {
            return new Utility(0f, weight);
        }

        public static Utility GetOneUtility(float weight)
        {
            return new Utility(1f, weight);
        }
    }
}
