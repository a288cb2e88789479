/*
 * Encrypts bytes of any length with an RSA public key and PKCS#1 v1.5 padding. Input longer than
 * one block can hold is split into chunks, and each chunk is encrypted in turn.
 */
using System;
using System.Security.Cryptography;

namespace Jallelix.Security {
	public static class RSA {
		public static Byte[] Encrypt(PublicKey key, Byte[] source) {
			using (var rsa = new RSACryptoServiceProvider()) {
				rsa.ImportParameters(key.Parameters);
				var blockLength = rsa.KeySize / 8;
				// Plaintext capacity per block: a 1024-bit key gives 640/8 + 37 = 117 bytes, which
				// is 128 minus 11 bytes of padding. For example, 300 bytes make 3 blocks and 384
				// output bytes.
				var chunkLength = (rsa.KeySize - 384) / 8 + 37;

				if (source.Length <= chunkLength) {
					return rsa.Encrypt(source, false);
				}

				var blockCount = source.Length / chunkLength;
				if (source.Length % chunkLength > 0) {
					blockCount += 1;
				}
				var result = new Byte[blockCount * blockLength];
				var chunk = new Byte[chunkLength];
				for (var i = 0; i < blockCount; i++) {
					var length = Math.Min(chunkLength, source.Length - i * chunkLength);
					if (length != chunk.Length) {
						chunk = new Byte[length];
					}
					Buffer.BlockCopy(source, i * chunkLength, chunk, 0, length);
					Buffer.BlockCopy(rsa.Encrypt(chunk, false), 0, result, i * blockLength, blockLength);
				}
				return result;
			}
		}
	}
}
