/*
 * Platforms valued by declaration order from 0 to 7, so inserting or reordering a member changes
 * the values after it.
 */
namespace Unibill.Impl
{
	public enum BillingPlatform
	{
		GooglePlay,
		AmazonAppstore,
		SamsungApps,
		AppleAppStore,
		MacAppStore,
		WindowsPhone8,
		Windows8_1,
		UnityEditor
	}
}
