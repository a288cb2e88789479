/*
 * Declares an empty internal class with no fields or methods.
 */
using System.Security.Cryptography;

namespace Billing {
	internal class PlaceholderHelper {
	}
}
