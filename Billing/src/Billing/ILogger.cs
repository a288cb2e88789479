/*
 * Logging contract: Log takes a plain message, the other three a format string with arguments; the
 * name is settable.
 */
namespace Billing
{
	public interface ILogger
	{
		void Log(string message);
		void LogFormat(string format, params object[] formatArgs);
		void LogWarning(string format, params object[] formatArgs);
		void LogError(string format, params object[] formatArgs);
		string Name();
		void SetName(string name);
	}
}
