using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Collections.Generic;

namespace Jallelix {
	public static class IMessageExtension {
		// Each message type with a MessageAttribute, by id, built through its (BinaryReader) constructor.
		static readonly Dictionary<Int32, Func<BinaryReader, IMessage>> readers = typeof(IMessage).Assembly.GetTypes()
			.Where(t => typeof(IMessage).IsAssignableFrom(t) && t.GetCustomAttribute<MessageAttribute>() != null)
			.ToDictionary(t => t.GetCustomAttribute<MessageAttribute>().Id, t => {
				var constructor = t.GetConstructor(new[] { typeof(BinaryReader) });
				return (Func<BinaryReader, IMessage>)(reader => (IMessage)constructor.Invoke(new Object[] { reader }));
			});

		/// <summary>
		/// Writes the 7-bit encoded message id, then the message's fields.
		/// </summary>
		public static void Serialize(BinaryWriter writer, IMessage message) {
			writer.Write7BitEncodedInt(message.GetType().GetCustomAttribute<MessageAttribute>().Id);
			((IBinarySerializable)message).Write(writer);
		}

		public static IMessage Deserialize(BinaryReader reader) {
			var id = reader.Read7BitEncodedInt();
			Func<BinaryReader, IMessage> read;
			if (!readers.TryGetValue(id, out read)) {
				throw new InvalidDataException("Unknown message id " + id + ".");
			}
			return read(reader);
		}
	}
}
