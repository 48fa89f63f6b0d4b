/*
 * Wraps streams in AES encryption or decryption in CBC mode with PKCS7 padding. CreateCryptoStream
 * picks the encryptor for Write mode and the decryptor for Read mode, and the reader and writer
 * helpers put UTF-8 text on top, opening the file themselves when given a name.
 */
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Weldato
{
	/// <summary>
	/// AES-128 CBC (PKCS7) crypto streams over a stream or a file, with UTF-8 readers and writers on top.
	/// </summary>
	public class Stream
	{
		public static CryptoStream CreateCryptoStream(System.IO.Stream stream, byte[] key, byte[] iv, CryptoStreamMode mode)
		{
			Aes aes = Aes.Create();
			aes.Mode = CipherMode.CBC;
			aes.Padding = PaddingMode.PKCS7;

			ICryptoTransform transform = (CryptoStreamMode.Write == mode) ? aes.CreateEncryptor(key, iv) : aes.CreateDecryptor(key, iv);
			return new CryptoStream(stream, transform, mode);
		}

		public static StreamReader CreateCryptoStreamReader(System.IO.Stream stream, byte[] key, byte[] iv)
		{
			return new StreamReader(CreateCryptoStream(stream, key, iv, CryptoStreamMode.Read), Encoding.UTF8);
		}

		public static StreamReader CreateCryptoStreamReader(string filename, byte[] key, byte[] iv, FileMode mode)
		{
			return CreateCryptoStreamReader(new FileStream(filename, mode, FileAccess.Read), key, iv);
		}

		public static StreamWriter CreateCryptoStreamWriter(string filename, byte[] key, byte[] iv, FileMode mode)
		{
			// The writer owns the file through the crypto stream, and the final padded block is
			// written only when the writer is closed or disposed.
			FileStream fileStream = new FileStream(filename, mode, FileAccess.Write);
			return new StreamWriter(CreateCryptoStream(fileStream, key, iv, CryptoStreamMode.Write), Encoding.UTF8);
		}
	}
}
