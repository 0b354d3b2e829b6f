/*
 * Converts a file in place to Base64 text and back. Each direction streams the file through a
 * CryptoStream with ToBase64Transform or FromBase64Transform into a sibling file named with ".enc"
 * or ".dec", then deletes the original and renames the sibling to the original name. Both
 * directions share CopyStream, which copies in 81920-byte chunks until Read returns 0.
 */
using System.IO;
using System.Security.Cryptography;

namespace ZENRIVAN.ResourceSystem.DefaultImplementations
{
    public class Base64FileConverter : IFileConverter
	{
		public Base64FileConverter() { }

		public void ConvertFile(string filePath)
		{
			string newFilePath = filePath + ".enc";
			using (var fileDecStream = File.Open(newFilePath, FileMode.Create))
			using (CryptoStream cryptoStream = new CryptoStream(fileDecStream, new ToBase64Transform(), CryptoStreamMode.Write))
			using (FileStream originalFileStream = File.Open(filePath, FileMode.Open))
				CopyStream(originalFileStream, cryptoStream);
			// The using blocks have closed by this point, so the CryptoStream has written its
			// final block and both files are released before the original is deleted and replaced.
			File.Delete(filePath);
			File.Move(newFilePath, filePath);
		}

		public void RestoreFile(string filePath)
		{
			string newFilePath = filePath + ".dec";
			using (FileStream originalFileStream = File.Open(filePath, FileMode.Open))
			using (CryptoStream cryptoStream = new CryptoStream(originalFileStream, new FromBase64Transform(), CryptoStreamMode.Read))
			using (var fileDecStream = File.Open(newFilePath, FileMode.Create))
				CopyStream(cryptoStream, fileDecStream);
			File.Delete(filePath);
			File.Move(newFilePath, filePath);
		}

		static void CopyStream(Stream source, Stream destination, int bufferSize = 81920)
		{
			byte[] buffer = new byte[bufferSize];
			int nBytes;
			while ((nBytes = source.Read(buffer, 0, buffer.Length)) != 0)
				destination.Write(buffer, 0, nBytes);
		}
	}
}
