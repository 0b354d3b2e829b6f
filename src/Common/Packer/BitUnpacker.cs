/*
 * Reads back the bit stream BitPacker writes, most significant bit first, from a byte range set by
 * Reset. Each read must mirror the matching pack call in order and width. A read past the range or
 * the array throws OverflowException, which the match server's packet handler catches.
 */
using System;
using System.Diagnostics;
using System.Text;
using Volatile;

namespace Aftermath.Common.Packer
{
    public sealed class BitUnpacker
    {
        private byte[] _buf;
        private int _bytePos;
        private int _bitPos;
        private int _maxPos;

        /// <summary>
        /// Reused scratch for UnpackString; 255 covers every length one byte can hold.
        /// </summary>
        private readonly byte[] _tmp = new byte[255];

        public BitUnpacker()
        {
            _buf = null;
            _bytePos = 0;
            _bitPos = 0;
            _maxPos = 0;
        }

        public void Reset(byte[] buf, int start, int length)
        {
            _buf = buf;
            _bytePos = start;
            _bitPos = 0;
            _maxPos = _bytePos + length;
        }

        public void PadToByte()
        {
            if (_bitPos == 0) return;

            _bitPos = 0;
            _bytePos++;
        }

        public byte UnpackByte(int bits = 8)
        {
            // Checks the last byte this read touches: e.g. _bytePos 10, _bitPos 6 and bits 4 touch
            // byte 10 + 9 / 8 = 11.
            EnsureAvailable(_bytePos + (_bitPos + bits - 1) / 8);
            if (_bitPos + bits <= 8)
            {
                // Shifts the field to the bottom and masks it to bits wide.
                var result = (byte) ((_buf[_bytePos] >> (8 - bits - _bitPos)) & (0xFF >> (8 - bits)));
                _bitPos += bits;
                if (_bitPos == 8)
                {
                    _bitPos = 0;
                    _bytePos++;
                }
                return result;
            }
            // The field continues into the next byte: the low bits1 bits of this byte form the
            // high part, the top bits2 bits of the next byte the low part.
            var bits1 = 8 - _bitPos;
            var bits2 = bits - bits1;
            byte result2 = (byte) ((_buf[_bytePos] & (0xFF >> (8 - bits1))) << bits2);
            _bytePos++;
            result2 |= (byte)(_buf[_bytePos] >> (8 - bits2));
            _bitPos = bits2;
            
            return result2;
        }

        /// <summary>
        /// Reassembles whole bytes high first, then any leftover low bits, in the order PackUInt32
        /// wrote them.
        /// </summary>
        public uint UnpackUInt32(int bits = 32)
        {
            uint result = 0;
            for (; bits >= 8; bits -= 8)
            {
                result <<= 8;
                result |= UnpackByte();
            }
            if (bits > 0)
            {
                result <<= bits;
                result |= UnpackByte(bits);
            }
            return result;
        }

        public int UnpackSInt32(int bits = 32)
        {
            // Sign extension: 0x1F read in 5 bits is shifted up to 0xF8000000 and
            // arithmetic-shifted back down to -1.
            var result = (int)UnpackUInt32(bits) << (32 - bits);
            return result >> (32 - bits);
        }
        
        public bool UnpackBool()
        {
            return UnpackByte(1) != 0;
        }

        public unsafe float UnpackFloat()
        {
            var buf = UnpackUInt32();
            var result = *((float*) &buf);
            return result;
        }

        public Vector2 UnpackVector2()
        {
            var x = UnpackFloat();
            var y = UnpackFloat();
            return new Vector2(x, y);
        }

        /// <summary>
        /// Reads a one-byte length, then that many bytes into the shared scratch array, and decodes
        /// them as UTF-8.
        /// </summary>
        public string UnpackString()
        {
            var size = UnpackByte();
            for (var i = 0; i < size; ++i)
            {
                _tmp[i] = UnpackByte();
            }
            return Encoding.UTF8.GetString(_tmp, 0, size);
        }

        /// <summary>
        /// Rejects a block longer than the destination space or than the bytes left in the range
        /// before copying; returns the length read.
        /// </summary>
        public int UnpackBlock(byte[] data, int ofs, int len)
        {
            var size = (int)UnpackUInt32(16);
            if (size > len) throw new OverflowException();
            PadToByte();
            if (size > _maxPos - _bytePos) throw new OverflowException();
            Buffer.BlockCopy(_buf, _bytePos, data, ofs, size);
            _bytePos += size;
            return size;
        }

        private void EnsureAvailable(int lastBytePos)
        {
            if (_buf == null || lastBytePos >= _maxPos || lastBytePos >= _buf.Length)
                throw new OverflowException();
        }

        [Conditional("PARANOIA")]
        private void CheckBufferOverflow(int addBytes = 0)
        {
            if (_bytePos + _bitPos / 8 + addBytes > _maxPos) throw new OverflowException();
        }
        
        [Conditional("PARANOIA")]
        private void CheckArgs(int bits, int maxBits)
        {
            if ((bits < 1) || (bits > maxBits)) throw new ArgumentOutOfRangeException("LOLWUT! bits=" + bits);
        }
    }
}
