/*
 * Scores a list of child considerations against one context and collects their utilities in a list
 * that is reused on every call. It then reduces them with a measure, multiplicative when none is
 * given, into its own utility, which may be inverted. A limit object, when set, is asked before
 * each child whether to skip it and after each child whether to stop. A clone copies the children
 * and the measure but shares the same limit object.
 */
using System.Collections.Generic;
using Aftermath.Common.WorldState.AI.UtilityAI.Interfaces;
using Aftermath.Common.WorldState.AI.UtilityAI.Measures;

namespace Aftermath.Common.WorldState.AI.UtilityAI.Considerations
{
    /// <summary>
    /// Scores its considerations in turn and joins their utilities with its measure; a limit may
    /// skip a consideration or stop the scoring early.
    /// </summary>
    public class CompositeConsideration : ICompositeConsideration
    {
        protected readonly List<IConsideration> Considerations = new List<IConsideration>();
        private readonly List<Utility> _utilities = new List<Utility>();

        public CompositeConsideration(uint id, float weight, IMeasure measure)
        {
            Identifier = id;
            Weight = weight;
            Measure = measure ?? new MultiplicativeMeasure();
            Utility = Utility.GetZeroUtility(weight);
        }

        protected CompositeConsideration(CompositeConsideration other)
        {
            Identifier = other.Identifier;
            Weight = other.Weight;
            IsInverted = other.IsInverted;
            Measure = other.Measure.Clone();
            // The limit is shared by reference between clones, while the measure and the children
            // are each cloned.
            LimitCompositeConsider = other.LimitCompositeConsider;
            Utility = Utility.GetZeroUtility(other.Weight);
            foreach (var consideration in other.Considerations)
            {
                Considerations.Add(consideration.Clone());
            }
        }

        public uint Identifier { get; private set; }
        public Utility Utility { get; protected set; }
        public float Weight { get; private set; }
        public bool IsInverted { get; set; }
        public IMeasure Measure { get; set; }
        public ILimitCompositeConsider LimitCompositeConsider { get; set; }

        public bool AddConsideration(IConsideration consideration)
        {
            // Rejects null, the composite itself, and any consideration the list already contains.
            if (consideration == null || consideration == this || Considerations.Contains(consideration))
            {
                return false;
            }

            Considerations.Add(consideration);
            return true;
        }

        public void Consider(IContext context)
        {
            _utilities.Clear();
            for (var i = 0; i < Considerations.Count; i++)
            {
                var consideration = Considerations[i];
                // A skipped child is not scored and adds no utility. If every child is skipped, a
                // multiplicative measure returns zero.
                if (LimitCompositeConsider != null && !LimitCompositeConsider.CanContinue(Measure, consideration))
                {
                    continue;
                }

                consideration.Consider(context);
                _utilities.Add(consideration.Utility);

                if (LimitCompositeConsider != null && LimitCompositeConsider.CanBreak(Measure, consideration))
                {
                    break;
                }
            }

            // For example, children scoring 0.8 and 0.5 multiply to 0.4, and an inverted composite
            // reports 0.6. The composite keeps its own weight.
            var value = Measure.Calculate(_utilities);
            Utility = new Utility(IsInverted ? 1f - value : value, Weight);
        }

        public virtual IConsideration Clone()
        {
            return new CompositeConsideration(this);
        }
    }
}
