/*
 * Holds an RSA public key decoded from a Base64 string whose bytes are a 128-byte modulus followed
 * by a 3-byte exponent; ToString returns the original string.
 */
using System;
using System.IO;
using System.Security.Cryptography;

namespace Jallelix.Security {
	public sealed class PublicKey {
		readonly String source;
		readonly RSAParameters parameters;

		public PublicKey(String s) {
			using (var source = new MemoryStream(Convert.FromBase64String(s), false))
			using (var reader = new BinaryReader(source)) {
				this.source = s;
				this.parameters = new RSAParameters();
				this.parameters.Modulus = reader.ReadBytes(1024 / 8);
				this.parameters.Exponent = reader.ReadBytes(3);
			}
		}

		public RSAParameters Parameters {
			get { return this.parameters; }
		}

		public override String ToString() {
			return this.source;
		}
	}
}
