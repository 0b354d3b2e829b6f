using System.Collections.Generic;
using Aftermath.Common.WorldState.AI.Interfaces;
using Aftermath.Common.WorldState.AI.UtilityAI.Interfaces;

namespace Aftermath.Common.WorldState.AI.UtilityAI
{
    /// <summary>
    /// One brain: an action still in progress for this context runs on; otherwise every option
    /// whose action is not cooling down is scored and the best one above zero is executed.
    /// </summary>
    public class UtilityAi : IUtilityAi
    {
        private readonly List<IOption> _options = new List<IOption>();

        public UtilityAi(params IOption[] options)
        {
            _options.AddRange(options);
        }

        public IList<IOption> Options
        {
            get { return _options; }
        }

        public IOption LastSelected { get; private set; }

        public void AddOption(IOption option)
        {
            _options.Add(option);
        }

        public void Evalute(IContext context, GameState gs)
        {
            for (var i = 0; i < _options.Count; i++)
            {
                if (_options[i].Action.InProgress(context))
                {
                    LastSelected = _options[i];
                    _options[i].Action.Execute(context);
                    return;
                }
            }

            IOption best = null;
            var bestScore = 0f;
            for (var i = 0; i < _options.Count; i++)
            {
                var option = _options[i];
                if (option.Action.InCooldown(context))
                {
                    continue;
                }

                option.Consider(context);
                // The first of equal scores wins, so the options' order breaks ties.
                if (option.Utility.Combined > bestScore)
                {
                    bestScore = option.Utility.Combined;
                    best = option;
                }
            }

            LastSelected = best;
            if (best != null)
            {
                best.Action.Execute(context);
            }
        }
    }
}
