using Aftermath.Common.WorldState.AI.UtilityAI.Interfaces;

namespace Aftermath.Common.WorldState.AI.UtilityAI.Considerations
{
    /// <summary>
    /// Base of the considerations: Consider casts the context and scores it; an inverted
    /// consideration reports one minus the score.
    /// </summary>
    public abstract class ConsiderationBase<TContext> : IConsideration where TContext : class, IContext
    {
        protected IEvaluator MEvalutor;
        private Utility _raw;

        protected ConsiderationBase(uint id, float weight)
        {
            Identifier = id;
            Weight = weight;
            Utility = Utility.GetZeroUtility(weight);
            _raw = Utility;
        }

        protected ConsiderationBase(ConsiderationBase<TContext> other)
        {
            Identifier = other.Identifier;
            Weight = other.Weight;
            IsInverted = other.IsInverted;
            Utility = Utility.GetZeroUtility(other.Weight);
            _raw = Utility;
        }

        public uint Identifier { get; protected set; }
        public Utility Utility { get; protected set; }
        public float Weight { get; protected set; }
        public bool IsInverted { get; set; }

        public void Consider(IContext context)
        {
            // A consideration that leaves its score unchanged keeps the last score it set itself,
            // before any inversion, so an inverted one does not flip back and forth.
            Utility = _raw;
            Consider((TContext) context);
            _raw = Utility;
            if (IsInverted)
            {
                Utility = new Utility(1f - _raw.Value, _raw.Weight);
            }
        }

        protected abstract void Consider(TContext context);

        public abstract IConsideration Clone();
    }
}
