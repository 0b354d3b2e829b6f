/*
 * Reads the listing of a zip archive in the constructor. It scans backward from the end of the
 * file for the end-of-central-directory record, takes the entry count and the central directory
 * offset from it, then walks that many central directory records and builds a ZipEntry from each.
 * Only headers are read, and no data is decompressed or checked. Failures surface from the
 * constructor, as an IOException from opening the file or an InvalidDataException for a missing
 * end record or a bad entry signature.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace ZENRIVAN.Common.Utils
{
    /// <summary>
    /// Lists the entries of a zip archive (such as an Android package) from its central directory,
    /// without extracting anything.
    /// </summary>
    public class ZipHeaderReader
    {
        private const uint EndOfCentralDirectorySignature = 0x06054b50;
        private const uint CentralDirectoryEntrySignature = 0x02014b50;
        /// <summary>
        /// This is the fixed part of the end record, so with no archive comment the record starts
        /// exactly this many bytes before the end.
        /// </summary>
        private const int EndOfCentralDirectorySize = 22;

        public ZipHeaderReader(string archivePath)
        {
            ArchivePath = archivePath;
            Entries = ReadEntries(archivePath);
        }

        public string ArchivePath { get; private set; }
        public List<ZipEntry> Entries { get; private set; }

        private static List<ZipEntry> ReadEntries(string archivePath)
        {
            var entries = new List<ZipEntry>();
            using (var stream = File.OpenRead(archivePath))
            using (var reader = new BinaryReader(stream))
            {
                // The end record sits at the end, after an optional comment of up to 64 KiB.
                long searchStart = Math.Max(0, stream.Length - EndOfCentralDirectorySize - ushort.MaxValue);
                long endRecord = -1;
                // Scanning backward finds the record nearest the end first. For a 1000-byte file,
                // positions run from 978 down to 0. A file shorter than 22 bytes starts below
                // zero, skips the loop and is rejected.
                for (long position = stream.Length - EndOfCentralDirectorySize; position >= searchStart; position--)
                {
                    stream.Position = position;
                    if (reader.ReadUInt32() == EndOfCentralDirectorySignature)
                    {
                        endRecord = position;
                        break;
                    }
                }

                if (endRecord == -1)
                    throw new InvalidDataException(string.Format("'{0}' is not a zip archive", archivePath));

                // Offset 10 skips the 4-byte signature and three 2-byte disk fields to reach the
                // total entry count.
                stream.Position = endRecord + 10;
                int entryCount = reader.ReadUInt16();
                reader.ReadUInt32(); // central directory size
                // Unsigned 32-bit values are held in long, so sizes and offsets up to 4 GiB minus
                // one stay non-negative.
                long directoryOffset = reader.ReadUInt32();

                stream.Position = directoryOffset;
                for (int i = 0; i < entryCount; i++)
                {
                    if (reader.ReadUInt32() != CentralDirectoryEntrySignature)
                        throw new InvalidDataException(string.Format("Broken central directory in '{0}'", archivePath));

                    // Each central record has 46 fixed bytes, and these skips must match that
                    // layout exactly, or every later entry is read from the wrong position.
                    stream.Position += 6; // versions, flags
                    int method = reader.ReadUInt16();
                    stream.Position += 8; // time, date, crc
                    long compressedSize = reader.ReadUInt32();
                    long size = reader.ReadUInt32();
                    int nameLength = reader.ReadUInt16();
                    int extraLength = reader.ReadUInt16();
                    int commentLength = reader.ReadUInt16();
                    stream.Position += 8; // disk, internal and external attributes
                    long headerOffset = reader.ReadUInt32();
                    var name = Encoding.UTF8.GetString(reader.ReadBytes(nameLength));
                    // Skipping the extra field and the comment leaves the stream at the next
                    // record's signature.
                    stream.Position += extraLength + commentLength;

                    entries.Add(new ZipEntry(name, method, compressedSize, size, headerOffset));
                }
            }

            return entries;
        }

        public class ZipEntry
        {
            public ZipEntry(string name, int compressionMethod, long compressedSize, long size, long headerOffset)
            {
                Name = name;
                CompressionMethod = compressionMethod;
                CompressedSize = compressedSize;
                Size = size;
                HeaderOffset = headerOffset;
            }

            public string Name { get; private set; }
            public int CompressionMethod { get; private set; }
            public long CompressedSize { get; private set; }
            public long Size { get; private set; }
            public long HeaderOffset { get; private set; }

            /// <summary>
            /// Folders are stored as names ending with a slash.
            /// </summary>
            public bool IsFile
            {
                get { return !Name.EndsWith("/"); }
            }
        }
    }
}
