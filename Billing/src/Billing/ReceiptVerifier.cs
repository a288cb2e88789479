/*
 * Stores and reads values through Unity's PlayerPrefs, as an IPreferenceStore; each getter returns
 * its default when the key is absent.
 */
using UnityEngine;

namespace Billing {
    /// <summary>
    /// Keeps the plug-in's values in the host's PlayerPrefs.
    /// </summary>
    public class ReceiptVerifier : IPreferenceStore {
        public int GetInt(string key, int defaultValue) {
            return PlayerPrefs.GetInt(key, defaultValue);
        }

        public void SetInt(string key, int value) {
            PlayerPrefs.SetInt(key, value);
        }

        /// <summary>
        /// BillingService keeps balances as invariant-culture text through GetString and SetString.
        /// </summary>
        public string GetString(string key, string defaultValue) {
            return PlayerPrefs.GetString(key, defaultValue);
        }

        public void SetString(string key, string value) {
            PlayerPrefs.SetString(key, value);
        }
    }
}
