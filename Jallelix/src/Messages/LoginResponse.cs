/*
 * A login reply carrying a single result code, which is read and written as one byte.
 */
using System;
using System.IO;

namespace Jallelix.Messages {
	[Message(12)]
	public sealed class LoginResponse : IBinarySerializable, IMessage {
		public readonly ResultCode Result;

		public LoginResponse(BinaryReader reader) {
			this.Result = (ResultCode)reader.ReadByte();
		}

		public void Write(BinaryWriter writer) {
			writer.Write((Byte)Result);
		}

		/// <summary>
		/// The enum is backed by int but sent as one byte, so every value must stay within 0 to
		/// 255; the current codes run from 0x00 to 0x0C.
		/// </summary>
		public enum ResultCode : int {
			Ok                      = 0x00,
			CredentialAdded         = 0x01,
			AuthenticationFailed    = 0x02,
			CredentialMismatch      = 0x03,
			DuplicatedName          = 0x04,
			TooShortName            = 0x05,
			TooLongName             = 0x06,
			InvalidName             = 0x07,
			TooShortPassword        = 0x08,
			TooLongPassword         = 0x09,
			InvalidPassword         = 0x0A,
			InvalidAccessToken      = 0x0B,
			BadRequest              = 0x0C,
		}
	}
}
