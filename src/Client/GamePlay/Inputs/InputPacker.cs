/*
 * Serializes the most recent input samples into one packet and sends it over the gameplay
 * connection. Each packet holds a one-byte header, the last server tick received and a window of
 * three consecutive samples. These are packed bit by bit into a reusable 512-byte scratch buffer.
 */
using System;
using Aftermath.Client.Services.Network.Gameplay;
using Aftermath.Common.Input;
using Aftermath.Common.Packer;

namespace Aftermath.Client.GamePlay.Inputs
{
    public sealed class InputPacker : IInputSender
    {
        private const int BufferSize = 512;
        private const int SamplesCount = 3;

        private readonly BitPacker _bitPacker;
        private readonly byte[] _buffer;
        private readonly IGameplayConnection _connection;
        private readonly Sample[] _samplesBuffer;
        private byte[] _sendBuffer;

        public InputPacker(IGameplayConnection connection)
        {
            _bitPacker = new BitPacker();
            _connection = connection;
            _buffer = new byte[BufferSize];
            _samplesBuffer = new Sample[SamplesCount];
        }

        public void SendInputs(int lastReceivedServerTick, int lastSentTick, IInputSampler inputSampler)
        {
            // The window is the three ticks before lastSentTick, e.g. lastSentTick 10 sends ticks
            // 7, 8 and 9; nothing is sent until lastSentTick reaches 3, or when the first sample
            // is null.
            var startSampleTick = lastSentTick - SamplesCount;
            if (startSampleTick < 0) return;
            var currentInputSample = inputSampler.GetSample(startSampleTick);
            if (currentInputSample == null) return;
            _bitPacker.Reset(_buffer, 0, _buffer.Length);

            _bitPacker.PackByte(4, 8);
            _bitPacker.PackUInt32((uint) lastReceivedServerTick, 32);

            for (var i = 0; i < SamplesCount; i++)
            {
                var sample = inputSampler.GetSample(startSampleTick + i);
                // Samples sit at tick modulo three, so ticks 7, 8 and 9 land at indexes 1, 2 and
                // 0.
                _samplesBuffer[(startSampleTick + i) % SamplesCount] = sample;
            }

            Sample.Pack(_samplesBuffer, startSampleTick, SamplesCount, _bitPacker);

            // A fresh array of exactly ByteCount bytes is sent each time, so the connection never
            // sees the unused tail of the scratch buffer.
            _sendBuffer = new byte[_bitPacker.ByteCount];
            Buffer.BlockCopy(_buffer, 0, _sendBuffer, 0, _bitPacker.ByteCount);
            _connection.Send(_sendBuffer);
        }
    }
}
