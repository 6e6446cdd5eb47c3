/*
 * Recovers text from byte arrays by raising each 128-byte block to a public exponent modulo a
 * modulus and decoding the result as UTF-8. The exponent and modulus are read once, in the static
 * constructor, from a key blob. DecryptLiteral splits the input into blocks, Translate drops
 * leading zero bytes before decoding, and an optional step trims the first and last characters.
 */
namespace Codec {
	using System;
	using System.Text;
	using Mono.Math;

	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto, CharSet = global::System.Runtime.InteropServices.CharSet.Auto)]
	public class RsaTextCodec {
		private static byte[] publicKey;

		private static int blockLengthField;

		private static int exponentField;

		private static BigInteger nField;

		static RsaTextCodec() {
			// Placeholder for the PUBLICKEYBLOB: a 20-byte header (exponent at offset 16) followed by the 128-byte modulus.
			publicKey = new byte[148];
			blockLengthField = 128;
			// Builds a little-endian 24-bit exponent from three header bytes, leaving the fourth
			// unused.
			exponentField = publicKey[16] | (publicKey[17] << 8) | (publicKey[18] << 16);
			byte[] modulus = new byte[blockLengthField];
			Buffer.BlockCopy(publicKey, 20, modulus, 0, blockLengthField);
			// The blob holds the modulus least significant byte first, so the copy is reversed
			// before it is turned into a BigInteger.
			Array.Reverse(modulus);
			nField = new BigInteger(modulus);
		}

		public RsaTextCodec() {
		}

		private static string Translate(byte[] bytes) {
			int start = 0;
			// Skips leading zero bytes: {0,0,65} yields "A", and an all-zero array yields an empty
			// string.
			for (; start < bytes.Length; start++)
				if (bytes[start] != 0)
					break;
			if (start != bytes.Length) {
				byte[] text = new byte[bytes.Length - start];
				Buffer.BlockCopy(bytes, start, text, 0, bytes.Length - start);
				return Encoding.UTF8.GetString(text);
			}
			return string.Empty;
		}

		public static string DecryptLiteral(byte[] data, bool stripQuotes) {
			if (data.Length == blockLengthField) {
				BigInteger value = new BigInteger(data);
				byte[] plain = value.ModPow(exponentField, nField).GetBytes();
				string text = Translate(plain);
				// Drops the first and last character, so the text needs at least two characters.
				if (stripQuotes)
					return text.Substring(1, text.Length - 2);
				return text;
			} else {
				StringBuilder builder = new StringBuilder();
				// Bytes past the last whole 128-byte block are ignored: 300 bytes give two blocks.
				for (int index = 0; index < data.Length / blockLengthField; index++) {
					byte[] block = new byte[blockLengthField];
					Buffer.BlockCopy(data, index * blockLengthField, block, 0, blockLengthField);
					BigInteger value = new BigInteger(block);
					byte[] plain = value.ModPow(exponentField, nField).GetBytes();
					builder.Append(Translate(plain));
				}
				if (stripQuotes) {
					string text = builder.ToString();
					return text.Substring(1, text.Length - 2);
				}
				return builder.ToString();
			}
		}
	}
}
