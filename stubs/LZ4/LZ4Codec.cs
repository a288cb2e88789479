// Stand-in for the LZ4 library that PacketEncoder calls: hands on to the NuGet package
// K4os.Compression.LZ4.
using System;
using System.IO;
using K4os.Compression.LZ4;

namespace LZ4 {
	public static class LZ4Codec {
		public static Int32 Encode32HC(Byte[] input, Int32 inputOffset, Int32 inputLength, Byte[] output, Int32 outputOffset, Int32 outputLength) {
			return K4os.Compression.LZ4.LZ4Codec.Encode(input, inputOffset, inputLength, output, outputOffset, outputLength, LZ4Level.L09_HC);
		}

		/// <summary>
		/// With knownOutputLength the decoded bytes must fill outputLength exactly.
		/// </summary>
		public static Int32 Decode32(Byte[] input, Int32 inputOffset, Int32 inputLength, Byte[] output, Int32 outputOffset, Int32 outputLength, Boolean knownOutputLength) {
			var length = K4os.Compression.LZ4.LZ4Codec.Decode(input, inputOffset, inputLength, output, outputOffset, outputLength);
			if (length < 0 || (knownOutputLength && length != outputLength)) {
				throw new InvalidDataException("LZ4 block is corrupted.");
			}
			return length;
		}
	}
}
