using System.Linq;
using UnityEngine;

namespace Billing.Adapters {
    /// <summary>
    /// Writes each event, with the device's platform, to the host's log.
    /// </summary>
    class LogEventTracker : IEventTracker {
        private IDeviceInfo deviceInfo;

        public LogEventTracker(IDeviceInfo deviceInfo) {
            this.deviceInfo = deviceInfo;
        }

        public void TrackEvent(string eventName, params EventParameter[] parameters) {
            Debug.Log(this.deviceInfo.Platform() + " " + eventName + " " + string.Join(" ", parameters.Select(p => p.ToString())));
        }
    }
}
