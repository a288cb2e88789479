/*
 * Downloads text from a URL in a coroutine and stores it in a preference store under a given key,
 * logging the error instead when the request fails. Start keeps the host GameObject alive across
 * scene loads.
 */
using System.Collections;
using UnityEngine;
using Unibill.Impl;
using Billing;
using App.Billing;
public class RemoteConfigFetcher : MonoBehaviour {
    public void Start() {
        DontDestroyOnLoad(this.gameObject);
    }
    public void StartDownload(IPreferenceStore storage, string url, string key) {
        this.StartCoroutine(this.Download(storage, url, key));
    }
    private IEnumerator Download(IPreferenceStore storage, string url, string key) {
        WWW request = new WWW(url);
        this.Log(BillingStrings.GetString143() + url);
        // Polls once a second rather than yielding the request itself, so completion is noticed up
        // to a second late.
        while (!request.isDone) {
            yield return new WaitForSeconds(
                1f);
        }
        if (!string.IsNullOrEmpty(request.error)) {
                this.Log(string.Format(BillingStrings.GetString144(),
                    request.error));
        } else {
                this.Log(BillingStrings.GetString145());
            storage.SetString(key, request.text);
        }
    }
    private void Log(string message) {
        Debug.Log(BillingStrings.GetString46() + message);
    }
}
