/*
 * Writes values into a caller-supplied byte range as a bit stream, most significant bit first,
 * with no gaps between fields. Reset must be called before packing, and every multi-bit writer is
 * built on PackByte. BitUnpacker reads the same layout back when its calls mirror the packing
 * order and widths.
 */
using System;
using System.Diagnostics;
using System.Text;
using Volatile;

namespace Aftermath.Common.Packer
{
    public sealed class BitPacker
    {
        private byte[] _buf;
        private int _startPos;
        private int _bytePos;
        private int _bitPos;
        private int _maxPos;

        public BitPacker()
        {
            _buf = null;
            _startPos = 0;
            _bytePos = 0;
            _bitPos = 0;
            _maxPos = 0;
        }

        /// <summary>
        /// A partly filled last byte counts as a whole byte: 3 bytes plus 5 bits give 4.
        /// </summary>
        public int ByteCount => _bytePos - _startPos + (_bitPos + 7) / 8;

        public int BitCount => (_bytePos - _startPos) * 8 + _bitPos;

        public void Reset(byte[] buf, int start, int length)
        {
            _buf = buf;
            _startPos = start;
            _bytePos = start;
            _bitPos = 0;
            _maxPos = _bytePos + length;
        }

        /// <summary>
        /// Skips the rest of a partly written byte so the next field starts on a byte boundary.
        /// </summary>
        public void PadToByte()
        {
            if (_bitPos == 0) return;

            _bitPos = 0;
            _bytePos++;
        }

        /// <summary>
        /// value must fit in bits bits; higher bits are not masked off and would be ORed into
        /// earlier fields.
        /// </summary>
        public void PackByte(byte value, int bits = 8)
        {
            if (_bitPos + bits <= 8)
            {
                // Starting a fresh byte clears it, since bits are only ever ORed in.
                if (_bitPos == 0) _buf[_bytePos] = 0;
                // E.g. _bitPos 3 and bits 4 shift the value left by 1, filling bits 4 to 1
                // counting from the top.
                _buf[_bytePos] |= (byte) (value << (8 - bits - _bitPos));
                _bitPos += bits;
                if (_bitPos == 8)
                {
                    _bitPos = 0;
                    _bytePos++;
                }
            }
            else
            {
                // The field straddles a byte: e.g. _bitPos 6 and bits 4 put the top 2 bits at the
                // end of this byte and the low 2 bits at the top of the next, leaving _bitPos 2.
                var bits1 = 8 - _bitPos;
                var bits2 = bits - bits1;
                _buf[_bytePos] |= (byte)(value >> bits2);
                _bytePos++;
                _buf[_bytePos] = (byte) (((value & (0xFF >> (8 - bits2))) << (8 - bits2)));
                _bitPos = bits2;
            }
        }
        
        /// <summary>
        /// Writes whole bytes from the top down, then any remaining low bits; e.g. 0xABC in 12 bits
        /// writes 0xAB and then 4 bits of 0xC. Bits above the count are dropped.
        /// </summary>
        public void PackUInt32(uint value, int bits = 32)
        {
            while (bits >= 8)
            {
                PackByte((byte) ((value >> (bits - 8)) & 0xFF));
                bits -= 8;
            }
            if (bits > 0)
            {
                PackByte((byte)((value & (uint) (0xFF >> (8 - bits))) & 0xFF), bits);
            }
        }

        /// <summary>
        /// Keeps only the low bits bits of the two's-complement value, e.g. -1 in 5 bits is written
        /// as 0x1F; UnpackSInt32 sign-extends it back.
        /// </summary>
        public void PackSInt32(int value, int bits = 32)
        {
            PackUInt32((uint)value & (uint.MaxValue >> (32 - bits)), bits);
        }
        
        public void PackBool(bool value)
        {
            PackByte(value ? (byte)1 : (byte)0, 1);
        }

        /// <summary>
        /// Writes the float's raw 32-bit IEEE 754 pattern.
        /// </summary>
        public unsafe void PackFloat(float value)
        {
            var buf = *((uint*)&value);
            PackUInt32(buf);
        }

        public void PackVector2(Vector2 value)
        {
            PackFloat(value.x);
            PackFloat(value.y);
        }

        /// <summary>
        /// The length goes in one byte ahead of the UTF-8 bytes, so a string is limited to 255
        /// encoded bytes.
        /// </summary>
        public void PackString(string value)
        {
            var buf = Encoding.UTF8.GetBytes(value);
            PackByte((byte) buf.Length);
            for (var i = 0; i < buf.Length; ++i)
            {
                PackByte(buf[i]);
            }
        }

        /// <summary>
        /// Writes a 16-bit length, pads to a byte boundary and copies the bytes straight in, so a
        /// block holds at most 65535 bytes.
        /// </summary>
        public void PackBlock(byte[] data, int ofs, int count)
        {
            PackUInt32((uint) count, 16);
            PadToByte();
            Buffer.BlockCopy(data, ofs, _buf, _bytePos, count);
            _bytePos += count;
        }

        /// <summary>
        /// Calls to this and the checks below are compiled in only when PARANOIA is defined.
        /// </summary>
        [Conditional("PARANOIA")]
        private void CheckBufferOverflow(int addBytes = 0)
        {
            if (_bytePos + _bitPos / 8 + addBytes > _maxPos) throw new OverflowException();
        }
        
        [Conditional("PARANOIA")]
        private void CheckArgs(ulong value, int bits, int maxBits)
        {
            if ((bits < 1) || (bits > maxBits)) throw new ArgumentOutOfRangeException("LOLWUT! bits=" + bits);
            var mask = ulong.MaxValue << bits;
            if ((value & mask) != 0) 
                throw new ArgumentOutOfRangeException("trying to pack " + value + " into " + bits + " bits");
        }
        
        [Conditional("PARANOIA")]
        private void CheckSignedArgs(long value, int bits, int maxBits)
        {
            if ((bits < 1) || (bits > maxBits)) throw new ArgumentOutOfRangeException("LOLWUT! bits=" + bits);
            var mask = ulong.MaxValue << bits;
            var unmask = (ulong) value & mask;
            if ((unmask != 0) && (unmask != mask)) 
                throw new ArgumentOutOfRangeException("trying to pack " + value + " into " + bits + " bits");
        }

    }
}
