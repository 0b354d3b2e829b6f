using System.IO;
using System.IO.Compression;

namespace Aftermath.Common.Packer {
    /// <summary>
    /// Makes a deflate stream over a memory stream, compressing or decompressing; with leaveOpen the
    /// memory stream stays usable after the deflate stream is disposed.
    /// </summary>
    public interface IDeflateStreamProvider {
        Stream Get(MemoryStream memoryStream, CompressionMode compressionMode, bool leaveOpen);
    }
}
