/*
 * Implements IDeflateStreamProvider with Ionic.Zlib's DeflateStream over a MemoryStream. It
 * translates the System.IO.Compression mode into the Ionic mode and passes leaveOpen through
 * unchanged.
 */
using System.IO;
using Aftermath.Common.Packer;
using Aftermath.Common.Utils;
using Ionic.Zlib;

namespace Aftermath.Client.GamePlay.Packing
{
    public sealed class DeflateStreamProvider : IDeflateStreamProvider
    {
        public Stream Get(MemoryStream memoryStream, System.IO.Compression.CompressionMode compressionMode, bool leaveOpen)
        {
            // Compress is the default, and only Decompress is switched over, so any other
            // System.IO.Compression value produces a compressing stream.
            var ionicCompressionMode = CompressionMode.Compress;
            if (compressionMode == System.IO.Compression.CompressionMode.Decompress)
            {
                ionicCompressionMode = CompressionMode.Decompress;
            }

            return new DeflateStream(memoryStream, ionicCompressionMode, leaveOpen);
        }
    }
}
