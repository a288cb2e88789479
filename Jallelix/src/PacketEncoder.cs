/*
 * Turns a packet into bytes and back. Encode serializes the packet, compresses it with LZ4 high
 * compression and puts the uncompressed length in front. Decode reads that length, checks it
 * against a bound, decompresses into a buffer of exact size and then parses the packet.
 */
using System;
using System.IO;
using LZ4;

namespace Jallelix {
	public sealed class PacketEncoder {
		public PacketEncoder() { }

		public Byte[] Encode(Packet input) {
			// serialized = 7BitEncodedInt(sourceLength) + compressed
			// compressed = LZ4_compress(source)
			// source = serialized Packet

			using (var sourceStream = new MemoryStream(1024))
			using (var sourceWriter = new BinaryWriter(sourceStream)) {
				sourceWriter.Write(input);
				var sourceLength = (Int32)sourceStream.Length;
				var compress = new Byte[CalculateMaximumOutputLength(sourceLength)];
				var compressedLength = LZ4Codec.Encode32HC(sourceStream.GetBuffer(), 0, sourceLength, compress, 0, compress.Length);

				// Reuses the source stream for the output. The source bytes are already compressed
				// into a separate array, so overwriting them does no harm.
				sourceStream.Seek(0, SeekOrigin.Begin);
				sourceWriter.Write7BitEncodedInt(sourceLength);
				sourceWriter.Write(compress, 0, compressedLength);
				// Position marks the end of this output, because Length can still include leftover
				// source bytes.
				var completed = new Byte[sourceStream.Position];
				Buffer.BlockCopy(sourceStream.GetBuffer(), 0, completed, 0, completed.Length);
				return completed;
			}
		}

		public Packet Decode(Byte[] input) {
			Byte[] decompress = null;
			using (var completedStream = new MemoryStream(input, false))
			using (var completedReader = new BinaryReader(completedStream)) {
				var sourceLength = completedReader.Read7BitEncodedInt();
				var position = (Int32)completedStream.Position;
				var compressedLength = input.Length - position;
				// Rejects lengths that no valid LZ4 stream could produce, which keeps huge buffers
				// from being allocated; for example, 10 compressed bytes allow at most 2550.
				if (sourceLength < 0 || sourceLength > CalculateMaximumDecodedLength(compressedLength)) {
					throw new InvalidDataException("Invalid packet length.");
				}
				decompress = new Byte[sourceLength];
				LZ4Codec.Decode32(input, position, compressedLength, decompress, 0, decompress.Length, true);
			}

			using (var sourceStream = new MemoryStream(decompress, false))
			using (var sourceReader = new BinaryReader(sourceStream)) {
				return new Packet(sourceReader);
			}
		}

		Int32 CalculateMaximumOutputLength(Int32 length) {
			// Bounds the size of the output buffer; for example, 1000 source bytes give 1000 + 3 +
			// 16 = 1019.
			return length + length / 0xFF + 16;
		}

		// LZ4 expands each compressed byte into at most 255 bytes.
		Int64 CalculateMaximumDecodedLength(Int32 length) {
			return (Int64)Math.Max(length, 0) * 0xFF;
		}
	}
}
