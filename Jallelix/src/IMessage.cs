namespace Jallelix {
	/// <summary>
	/// Marks a message; each message type carries its wire id in a MessageAttribute.
	/// </summary>
	public interface IMessage {
	}
}
