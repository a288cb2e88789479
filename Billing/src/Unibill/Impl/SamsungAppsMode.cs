/*
 * Modes valued by order: PRODUCTION 0, ALWAYS_SUCCEED 1, ALWAYS_FAIL 2.
 */
namespace Unibill.Impl
{
	public enum SamsungAppsMode
	{
		PRODUCTION,
		ALWAYS_SUCCEED,
		ALWAYS_FAIL
	}
}
