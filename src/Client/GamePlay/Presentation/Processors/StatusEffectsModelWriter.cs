using Aftermath.Client.GamePlay.Presentation.AvatarsPresentation;
using Aftermath.Client.Models;

namespace Aftermath.Client.GamePlay.Presentation.Processors
{
    /// <summary>
    /// Keeps at most one entry per effect type in the status effects model: it is filled while the
    /// type has stacks and removed once it has none.
    /// </summary>
    internal static class StatusEffectsModelWriter
    {
        public static void Write(StatusEffectsModel model, EffectTypes type, int stacks, int startTime, int finishTime,
            uint effectId, int time)
        {
            EffectInfo info = null;
            for (var i = 0; i < model.Effects.Count; i++)
            {
                if (model.Effects[i].Type == type)
                {
                    info = model.Effects[i];
                    break;
                }
            }

            if (stacks == 0)
            {
                if (info != null)
                    model.Effects.Remove(info);
                return;
            }

            if (info == null)
            {
                info = new EffectInfo {Type = type};
                model.Effects.Add(info);
            }

            var duration = finishTime - startTime;
            info.CountStacks = stacks;
            info.StartTime = startTime;
            info.FinishTime = finishTime;
            info.EffectId = effectId;
            // Share of the effect still to run: 1 when it starts, 0 when it ends.
            info.FactorToFinish = duration > 0 ? (finishTime - time) / (float) duration : 0f;
        }
    }
}
