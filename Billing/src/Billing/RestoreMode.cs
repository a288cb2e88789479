/*
 * Restore modes valued by order: Default 0, Manual 1, Automatic 2.
 */
namespace Billing
{
	public enum RestoreMode
	{
		Default,
		Manual,
		Automatic
	}
}
