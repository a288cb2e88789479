/*
 * Gives the billing code the host's device facts and its scheduling, as a component on the host
 * GameObject. The identity and environment getters read Unity's SystemInfo and Application, or the
 * .NET runtime. The timing methods wrap routines and actions in coroutines started on this
 * component. Delay and InvokeLater go through the private After overloads, which wait and then run
 * the work.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Net.NetworkInformation;
using UnityEngine;
using Billing;

namespace Unibill.Impl {
    /// <summary>
    /// The host's device details and scheduling, as a component of the plug-in's host object.
    /// </summary>
    public class UnibillUnityUtil : MonoBehaviour, IDeviceInfo {
        /// <summary>
        /// Every component of type T on the same GameObject as this one; the result is empty when
        /// there is none.
        /// </summary>
        public T[] Resolve<T>() where T : class {
            return this.gameObject.GetComponents<T>();
        }

        public string GetDeviceName() {
            return SystemInfo.deviceName;
        }

        public RuntimePlatform Platform() {
            return Application.platform;
        }

        public bool IsConnected() {
            // True when any network interface is up; it says nothing about whether a store can be
            // reached.
            return NetworkInterface.GetIsNetworkAvailable();
        }

        public string UserId() {
            return Environment.UserName;
        }

        public DateTime Timestamp() {
            return DateTime.UtcNow;
        }

        public string DeviceId() {
            return SystemInfo.deviceUniqueIdentifier;
        }

        public string BundleId() {
            return Application.identifier;
        }

        public UnityEngine.DeviceType DeviceKind() {
            return SystemInfo.deviceType;
        }

        public string Locale() {
            return CultureInfo.CurrentCulture.Name;
        }

        object IDeviceInfo.StartCoroutine(IEnumerator routine) {
            return this.StartCoroutine(routine);
        }

        public object GetValue(int index) {
            throw new NotSupportedException();
        }

        /// <summary>
        /// The delay is in whole seconds. With the MonoBehaviour shown here, the wait sleeps on the
        /// calling thread, and the routine finishes before Delay returns.
        /// </summary>
        public void Delay(IEnumerator routine, int delay) {
            this.StartCoroutine(this.After(delay, routine));
        }

        public void Invoke(Action action) {
            action();
        }

        public void InvokeLater(Action action) {
            this.StartCoroutine(this.After(0, action));
        }

        private IEnumerator After(int delay, IEnumerator routine) {
            yield return new WaitForSeconds(delay);
            yield return this.StartCoroutine(routine);
        }

        private IEnumerator After(int delay, Action action) {
            yield return new WaitForSeconds(delay);
            action();
        }
    }
}
