/*
 * Disposable deflate stream: write and read byte ranges by offset and count, then flush and close.
 */
using System;
using Aftermath.Common.Utils;

namespace Aftermath.Common.Packer {
    public interface IDeflateStream : IDisposable {
        void Write(byte[] array, int offset, int count);
        int Read(byte[] array, int offset, int count);
        void Flush();
        void Close();
    }
}
