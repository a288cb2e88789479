/*
 * A type that writes its own fields; BinaryExtension.Write calls it.
 */
using System.IO;

namespace Jallelix {
	public interface IBinarySerializable {
		void Write(BinaryWriter writer);
	}
}
