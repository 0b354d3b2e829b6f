/*
 * Computes MD5 digests of a file or a byte array with the platform MD5 implementation and formats
 * them as lower-case hex. Because the class's own name hides the framework type, the framework
 * type is written out in full.
 */
using System.IO;
using System.Text;

namespace ZENRIVAN.Common.Utils
{
    /// <summary>
    /// MD5 digests as lower-case hex strings.
    /// </summary>
    public static class MD5
    {
        public static string CalculateFileMD5(string filePath)
        {
            using (var stream = File.OpenRead(filePath))
            using (var md5 = System.Security.Cryptography.MD5.Create())
            {
                return ToHex(md5.ComputeHash(stream));
            }
        }

        public static string CalculateMD5(byte[] data)
        {
            using (var md5 = System.Security.Cryptography.MD5.Create())
            {
                return ToHex(md5.ComputeHash(data));
            }
        }

        private static string ToHex(byte[] hash)
        {
            var builder = new StringBuilder(hash.Length * 2);
            // Each byte becomes two digits, so 10 gives "0a" and a 16-byte digest yields 32
            // characters.
            for (int i = 0; i < hash.Length; i++)
                builder.Append(hash[i].ToString("x2"));
            return builder.ToString();
        }
    }
}
