/*
 * Key-value get and set for ints and strings; each getter takes a default value.
 */
namespace Billing
{
	public interface IPreferenceStore
	{
		int GetInt(string key, int defaultValue);
		void SetInt(string key, int value);
		string GetString(string key, string defaultValue);
		void SetString(string key, string value);
	}
}
