/*
 * Builds and carries a login request. Its credential fields are turned into JSON, encoded as UTF-8
 * and RSA-encrypted under the given public key. The reading constructor and Write mirror each
 * other on the wire.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Jallelix.Security;

namespace Jallelix.Messages {
	[Message(11)]
	public sealed class LoginRequest : IBinarySerializable, IMessage {
		public readonly AuthenticatorTypeId Authenticator;
		public readonly byte[] EncryptedBody;
		public readonly bool RegisterIfNotExist;

		/// <summary>
		/// Serializes the body as a JSON object and encrypts the bytes, then hands them to the
		/// constructor that stores the fields.
		/// </summary>
		LoginRequest(AuthenticatorTypeId authenticator, PublicKey key, IDictionary<string, JValue> body, bool registerIfNotExist)
			: this(authenticator, RSA.Encrypt(key, System.Text.Encoding.UTF8.GetBytes(new JValue(body).ToString())), registerIfNotExist) {
		}

		LoginRequest(AuthenticatorTypeId authenticator, byte[] encryptedBody, bool registerIfNotExist) {
			this.Authenticator = authenticator;
			this.EncryptedBody = encryptedBody;
			this.RegisterIfNotExist = registerIfNotExist;
		}

		/// <summary>
		/// Wire layout is one authenticator byte, a 7-bit encoded body length, the body bytes and
		/// then one boolean, and Write must keep this order.
		/// </summary>
		public LoginRequest(BinaryReader reader) {
			this.Authenticator = (AuthenticatorTypeId)reader.ReadByte();
			this.EncryptedBody = reader.ReadBytes(reader.Read7BitEncodedInt());
			this.RegisterIfNotExist = reader.ReadBoolean();
		}

		public void Write(BinaryWriter writer) {
			writer.Write((Byte)Authenticator);
			writer.Write7BitEncodedInt(EncryptedBody.Length);
			writer.Write(EncryptedBody);
			writer.Write(RegisterIfNotExist);
		}

		public static LoginRequest Google(PublicKey key, String serverAuthCode) {
			return new LoginRequest(AuthenticatorTypeId.Google, key, new Dictionary<String, JValue> {
				["AuthCode"] = serverAuthCode,
			}, true);
		}
	}
}
