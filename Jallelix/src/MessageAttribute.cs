/*
 * Gives a message class its wire id, which is read when messages are written and read.
 */
using System;

namespace Jallelix {
	[AttributeUsage(AttributeTargets.Class, Inherited = false)]
	public sealed class MessageAttribute : Attribute {
		public readonly Int32 Id;

		public MessageAttribute(Int32 id) {
			this.Id = id;
		}
	}
}
