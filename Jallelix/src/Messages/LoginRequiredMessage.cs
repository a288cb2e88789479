/*
 * A message with no payload: reading and writing touch no bytes, so only its type carries meaning.
 */
using System.IO;

namespace Jallelix.Messages {
	[Message(25)]
	public sealed class LoginRequiredMessage : IBinarySerializable, IMessage {
		public LoginRequiredMessage(BinaryReader reader) {
		}

		public void Write(BinaryWriter writer) {
		}
	}
}
