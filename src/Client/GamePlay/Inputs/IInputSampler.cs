/*
 * Stores input samples per tick: MarkSample records one, GetSample and ReplaceInput read or
 * overwrite a tick's sample, and Clear empties the store.
 */
using Aftermath.Common.Input;

namespace Aftermath.Client.GamePlay.Inputs
{
    public interface IInputSampler
    {
        void MarkSample(int visibleServerTick, int predictionTick);
        Sample GetSample(int tickNumber);
        void ReplaceInput(Sample input, int tickNumber);
        void Clear();
    }
}
