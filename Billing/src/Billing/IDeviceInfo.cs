/*
 * Contract for device details such as platform, connectivity, identifiers and locale, plus
 * scheduling hooks that start or delay coroutines and invoke actions now or later; Resolve<T>
 * returns arrays of reference types only.
 */
using System;
using UnityEngine;
using Unibill.Impl;
namespace Billing
{
	public interface IDeviceInfo
	{
		T[] Resolve<T>() where T : class;
		string GetDeviceName();
		UnityEngine.RuntimePlatform Platform();
		bool IsConnected();
		string UserId();
		DateTime Timestamp();
		string DeviceId();
		string BundleId();
		UnityEngine.DeviceType DeviceKind();
		string Locale();
		object StartCoroutine(System.Collections.IEnumerator routine);
		object GetValue(int index);
		void Delay(System.Collections.IEnumerator routine, int delay);
		void Invoke(Action action);
		void InvokeLater(Action action);
	}
}
