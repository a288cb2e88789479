/*
 * Sends log messages to Unity's Debug log, prefixed with the name held in the logger.
 */
namespace Billing {
    /// <summary>
    /// Writes to the host's log, each message behind the logger's name.
    /// </summary>
    public class ConfigProvider : ILogger {
        /// <summary>
        /// The name starts empty, so until SetName runs, every message begins with ": ".
        /// </summary>
        private string name = string.Empty;

        public void Log(string message) {
            UnityEngine.Debug.Log(this.name + ": " + message);
        }

        /// <summary>
        /// Formats first and then goes through Log; a format with more placeholders than arguments
        /// makes string.Format throw FormatException.
        /// </summary>
        public void LogFormat(string format, params object[] formatArgs) {
            this.Log(string.Format(format, formatArgs));
        }

        /// <summary>
        /// Warnings and errors are formatted here directly and sent to Debug.LogWarning and
        /// Debug.LogError with the same prefix.
        /// </summary>
        public void LogWarning(string format, params object[] formatArgs) {
            UnityEngine.Debug.LogWarning(this.name + ": " + string.Format(format, formatArgs));
        }

        public void LogError(string format, params object[] formatArgs) {
            UnityEngine.Debug.LogError(this.name + ": " + string.Format(format, formatArgs));
        }

        public string Name() {
            return this.name;
        }

        public void SetName(string name) {
            this.name = name;
        }
    }
}
