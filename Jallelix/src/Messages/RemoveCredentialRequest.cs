/*
 * Asks to remove the credential of one authenticator type, which is carried on the wire as a
 * single byte.
 */
using System;
using System.IO;

namespace Jallelix.Messages {
	[Message(17)]
	public sealed class RemoveCredentialRequest : IBinarySerializable, IMessage {
		public readonly AuthenticatorTypeId Authenticator;

		public RemoveCredentialRequest(BinaryReader reader) {
			this.Authenticator = (AuthenticatorTypeId)reader.ReadByte();
		}

		public void Write(BinaryWriter writer) {
			writer.Write((Byte)Authenticator);
		}
	}
}
