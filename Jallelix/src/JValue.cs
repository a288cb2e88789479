/*
 * Holds finished JSON text, built from strings or from named members.
 */
using System;
using System.Linq;
using System.Text.Json;
using System.Collections.Generic;

namespace Jallelix {
	/// <summary>
	/// A JSON value; ToString returns its JSON text.
	/// </summary>
	public sealed class JValue {
		readonly String json;

		JValue(String json) {
			this.json = json;
		}

		/// <summary>
		/// Keys are serialized as JSON strings; values go in as their JSON text.
		/// </summary>
		public JValue(IDictionary<String, JValue> members)
			: this("{" + String.Join(",", members.Select(m => JsonSerializer.Serialize(m.Key) + ":" + m.Value.json)) + "}") {
		}

		/// <summary>
		/// The string is quoted and escaped by JsonSerializer.
		/// </summary>
		public static implicit operator JValue(String value) {
			return new JValue(JsonSerializer.Serialize(value));
		}

		public override String ToString() {
			return this.json;
		}
	}
}
