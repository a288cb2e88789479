/*
 * A reply to a credential removal that holds one result code; the int-backed enum is narrowed to
 * one byte on write and widened back on read.
 */
using System;
using System.IO;

namespace Jallelix.Messages {
	[Message(18)]
	public sealed class RemoveCredentialResponse : IBinarySerializable, IMessage {
		public readonly ResultCode Result;

		public RemoveCredentialResponse(BinaryReader reader) {
			this.Result = (ResultCode)reader.ReadByte();
		}

		public void Write(BinaryWriter writer) {
			writer.Write((Byte)Result);
		}

		public enum ResultCode : int {
			Ok                  = 0x00,
			AlreadyRemoved      = 0x01,
			BadRequest          = 0x02,
		}
	}
}
