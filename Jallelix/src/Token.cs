/*
 * A fixed 32-byte token compared by value. It is read and written as raw bytes and converted to
 * and from 64 uppercase hex characters.
 */
using System;
using System.IO;

namespace Jallelix {
	public sealed class Token: IBinarySerializable, IEquatable<Token> {
		const Int32 DataLength = 32;
		readonly Byte[] data;

		static readonly String BytesToHex = "0123456789ABCDEF";
		public static readonly Token Empty = new Token();

		Token() {
			this.data = new Byte[DataLength];
		}

		public Token(String s) {
			this.data = new Byte[DataLength];
			var j = 0;
			for (var i = 0; i < this.data.Length; i++) {
				var n1 = (Int32)s[j++];
				var n0 = (Int32)s[j++];
				// Converts one hex digit: below '9'+1 it subtracts '0', otherwise it subtracts 55
				// so that 'A' maps to 10. For example, "A5" gives 10 and 5, which makes byte 0xA5.
				n1 -= n1 < 58 ? 48 : 55;
				n0 -= n0 < 58 ? 48 : 55;
				this.data[i] = (Byte)(n1 << 4 | n0);
			}
		}

		public Token(BinaryReader reader) {
			this.data = reader.ReadBytes(DataLength);
		}

		public void Write(BinaryWriter writer) {
			writer.Write(this.data);
		}

		public override Boolean Equals(Object obj) {
			var token = obj as Token;
			if (!ReferenceEquals(token, null)) {
				return Equals(token);
			}
			// Objects that are not tokens fall back to reference equality from Object.
			return base.Equals(obj);
		}

		public Boolean Equals(Token other) {
			for (var i = 0; i < DataLength; i++) {
				if (this.data[i] != other.data[i]) {
					return false;
				}
			}
			return true;
		}

		public override Int32 GetHashCode() {
			var sum = 0;
			for (int i = 0; i < this.data.Length; i++) {
				// Weights each byte by its index squared, so the first byte never affects the
				// hash.
				sum += this.data[i] * i * i;
			}
			return sum;
		}

		// Base64 とかは / + など、URI として相応しくない文字を含むことがあるので、それを避ける。
		public override String ToString() {
			var chars = new Char[this.data.Length * 2];
			var j = 0;
			for (var i = 0; i < this.data.Length; i++) {
				chars[j++] = BytesToHex[this.data[i] >> 4];
				chars[j++] = BytesToHex[this.data[i] & 0xF];
			}
			return new String(chars);
		}

		public static Boolean operator ==(Token left, Token right) {
			// Null is treated as Empty, so a null token compares equal to Empty.
			left = left ?? Empty;
			right = right ?? Empty;
			return left.Equals(right);
		}

		public static Boolean operator !=(Token left, Token right) {
			return !(left == right);
		}
	}
}
