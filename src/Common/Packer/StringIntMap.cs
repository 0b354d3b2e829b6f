/*
 * Maps strings to small positive numbers and back, so packed data can refer to a string by number.
 * Numbers are handed out from 1 in order of first addition. Pack writes the strings in number
 * order, and Unpack adds them back in that order, so the receiving map ends up with the same
 * numbers as the sender's.
 */
using System.Collections.Generic;
using System.Linq;

namespace Aftermath.Common.Packer
{
    public class StringIntMap
    {
        private readonly Dictionary<uint, string> _words = new Dictionary<uint, string>();
        private readonly Dictionary<string, uint> _numbers = new Dictionary<string, uint>();
        private uint _freeNumber = 1;

        /// <summary>
        /// Bits used by the newest number, which is always the largest one handed out.
        /// </summary>
        public int UsedBits { get; private set; }

        public string this[uint number] => _words[number];
        public uint this[string word] => _numbers[word];

        /// <summary>
        /// A word already present keeps its number and changes nothing.
        /// </summary>
        public uint AddString(string word)
        {
            if (!_numbers.TryGetValue(word, out var result))
            {
                result = (uint) _freeNumber++; 
                _numbers[word] = result;
                _words[result] = word;
                UsedBits = BitMath.CalcUsedBits(result);
            }
            return result;
        }

        public void Pack(BitPacker packer)
        {
            packer.PackUInt32((uint) _words.Count, 16);
            foreach (var w in _words.OrderBy(w => w.Key))
            {
                packer.PackString(w.Value);
            }
        }

        public void Unpack(BitUnpacker unpacker)
        {
            _words.Clear();
            _numbers.Clear();
            _freeNumber = 1;
            var count = (int)unpacker.UnpackUInt32(16);
            for (var i = 0; i < count; ++i)
            {
                AddString(unpacker.UnpackString());
            }
        }
    }
}
