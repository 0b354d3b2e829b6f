/*
 * Round-trips values through BitPacker into a byte buffer and back out through BitUnpacker,
 * reading each with the same order and bit width it was written with. A second test checks that
 * reading beyond the written bytes throws. The unpacker is reset to the packer's ByteCount, not
 * the buffer length, so it sees only the bytes that were packed.
 */
using System;
using Aftermath.Common.Packer;
using Volatile;
using Xunit;

namespace Tests.Common
{
    public class BitPackerTests
    {
        [Fact]
        public void ValuesOfEachKindRoundTrip()
        {
            var buf = new byte[128];
            var packer = new BitPacker();
            packer.Reset(buf, 0, buf.Length);
            packer.PackByte(5, 3);
            // 0xABCDE has its highest set bit at bit 19, so 20 bits hold it with none to spare.
            packer.PackUInt32(0xABCDE, 20);
            packer.PackSInt32(-7, 5);
            packer.PackBool(true);
            packer.PackFloat(-2.75f);
            packer.PackVector2(new Vector2(1.5f, -3f));
            packer.PackString("héllo");
            packer.PackBlock(new byte[] {9, 8, 7}, 0, 3);

            var unpacker = new BitUnpacker();
            unpacker.Reset(buf, 0, packer.ByteCount);
            Assert.Equal(5, unpacker.UnpackByte(3));
            Assert.Equal(0xABCDEu, unpacker.UnpackUInt32(20));
            Assert.Equal(-7, unpacker.UnpackSInt32(5));
            Assert.True(unpacker.UnpackBool());
            Assert.Equal(-2.75f, unpacker.UnpackFloat());
            Assert.Equal(new Vector2(1.5f, -3f), unpacker.UnpackVector2());
            // No field or property is checked for the string and block, so equality of the whole
            // value is what is tested.
            Assert.Equal("héllo", unpacker.UnpackString());
            var block = new byte[3];
            Assert.Equal(3, unpacker.UnpackBlock(block, 0, 3));
            Assert.Equal(new byte[] {9, 8, 7}, block);
        }

        [Fact]
        public void ReadingPastTheEndThrows()
        {
            var buf = new byte[8];
            var packer = new BitPacker();
            packer.Reset(buf, 0, buf.Length);
            packer.PackUInt32(12345, 16);

            var unpacker = new BitUnpacker();
            unpacker.Reset(buf, 0, packer.ByteCount);
            Assert.Equal(12345u, unpacker.UnpackUInt32(16));
            // Sixteen bits end exactly on a byte boundary, so after they are read back no padding
            // bits remain and even a one-bit read runs past the end.
            Assert.Throws<OverflowException>(() => unpacker.UnpackByte(1));
        }
    }
}
