/*
 * Declares an empty class that carries no fields or behavior.
 */
namespace Billing
{
	public class EventParameter
	{
	}
}
