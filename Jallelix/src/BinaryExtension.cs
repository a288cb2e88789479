/*
 * Helpers for length-prefixed arrays and IBinarySerializable values on BinaryReader and
 * BinaryWriter.
 */
using System;
using System.IO;

namespace Jallelix {
	public static class BinaryExtension {
		public static void Write(this BinaryWriter writer, IBinarySerializable value) {
			value.Write(writer);
		}

		/// <summary>
		/// An array is a 7-bit encoded count, then its items.
		/// </summary>
		public static T[] ReadArray<T>(this BinaryReader reader, Func<BinaryReader, T> read) {
			var items = new T[reader.Read7BitEncodedInt()];
			for (var i = 0; i < items.Length; i++) {
				items[i] = read(reader);
			}
			return items;
		}

		public static void WriteArray<T>(this BinaryWriter writer, T[] items, Action<BinaryWriter, T> write) {
			// The count takes one byte up to 127. For example, 300 is written as 0xAC 0x02: low
			// seven bits first, with the high bit marking that more bytes follow.
			writer.Write7BitEncodedInt(items.Length);
			foreach (var item in items) {
				write(writer, item);
			}
		}
	}
}
