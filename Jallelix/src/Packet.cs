/*
 * A wire envelope holding a one-byte id, a session token and a list of messages. Write serializes
 * them in that order, and the reader constructor reads them back the same way.
 */
using System;
using System.IO;
using System.Collections.Generic;

namespace Jallelix {
	public sealed class Packet: IBinarySerializable {
		public readonly Byte Id;
		public readonly Token SessionToken;
		public readonly IMessage[] Messages;

		public Packet(Byte id, Token sessionToken, IList<IMessage> messages) {
			this.Id = id;
			this.SessionToken = sessionToken;
			// Copies the messages into a fresh array, so later changes to the caller's list do not
			// alter the packet.
			this.Messages = new IMessage[messages.Count];
			for (var i = 0; i < this.Messages.Length; i++) {
				this.Messages[i] = messages[i];
			}
		}

		public Packet(BinaryReader reader) {
			this.Id = reader.ReadByte();
			this.SessionToken = new Token(reader);
			this.Messages = reader.ReadArray<IMessage>(IMessageExtension.Deserialize);
		}

		public void Write(BinaryWriter writer) {
			writer.Write(Id);
			writer.Write(SessionToken);
			writer.WriteArray<IMessage>(Messages, IMessageExtension.Serialize);
		}
	}
}
