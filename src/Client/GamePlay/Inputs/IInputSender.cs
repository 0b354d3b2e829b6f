/*
 * Sends inputs from a sampler, given the last received and last sent ticks.
 */
namespace Aftermath.Client.GamePlay.Inputs
{
    public interface IInputSender
    {
        void SendInputs(int lastReceivedServerTick, int lastSentTick, IInputSampler inputSampler);
    }
}
