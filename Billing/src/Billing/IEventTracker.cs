/*
 * Tracks a named event with zero or more EventParameter values.
 */
namespace Billing
{
	public interface IEventTracker
	{
		void TrackEvent(string eventName, params EventParameter[] parameters);
	}
}
