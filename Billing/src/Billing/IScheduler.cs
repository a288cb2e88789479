/*
 * Declares an interface with no members to implement.
 */
namespace Billing
{
	public interface IScheduler
	{
	}
}
