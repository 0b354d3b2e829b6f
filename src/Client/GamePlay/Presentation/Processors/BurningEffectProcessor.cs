using Aftermath.Client.GamePlay.Core;
using Aftermath.Client.GamePlay.Presentation.AvatarsPresentation;
using Aftermath.Client.Models;

namespace Aftermath.Client.GamePlay.Presentation.Processors
{
    /// <summary>
    /// Puts one burning entry for the avatar into the status effects model: the count of burning
    /// effects on it as stacks, and the share of time left of the one that lasts longest.
    /// </summary>
    public sealed class BurningEffectProcessor : IStatusEffectProcessor
    {
        private readonly StatusEffectsModel _model;

        public BurningEffectProcessor(StatusEffectsModel model)
        {
            _model = model;
        }

        public void Process(ProcessedGameStateData gs, uint avatarId)
        {
            var state = gs.ProcessedState;
            var stacks = 0;
            var startTime = 0;
            var finishTime = 0;
            uint effectId = 0;

            foreach (var effect in state.WorldState.StaticBurningEffect)
            {
                if (effect.Value.TargetId != avatarId)
                    continue;
                var timer = state.WorldState.TimerBurningEffect[effect.Key];
                if (timer == null || timer.FinishTime <= state.Time)
                    continue;

                stacks++;
                if (timer.FinishTime > finishTime)
                {
                    finishTime = timer.FinishTime;
                    startTime = timer.StartTime;
                    effectId = effect.Key;
                }
            }

            StatusEffectsModelWriter.Write(_model, EffectTypes.Burning, stacks, startTime, finishTime, effectId, state.Time);
        }
    }
}
