/*
 * Dispatches one message to the handler for its type: Switch wraps it, and chained Case calls try
 * each type in turn, with Default as the fallback.
 */
using System;

namespace Jallelix {
	public static class MessageSwitch {
		public static Switcher Switch(this IMessage message) {
			return new Switcher(message);
		}

		public struct Switcher {
			IMessage message;

			public Switcher(IMessage message) {
				this.message = message;
			}

			public Switcher Case<T>(Action<T> handle) where T: class, IMessage {
				if (this.message != null) {
					var t = this.message as T;
					if (t != null) {
						handle(t);
						// Clearing the message makes the later Case and Default calls in the chain
						// do nothing.
						this.message = null;
					}
				}
				return this;
			}

			public void Default(Action<IMessage> handle) {
				if (this.message != null) {
					handle(this.message);
					this.message = null;
				}
			}
		}
	}
}
