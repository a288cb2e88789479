// Stand-in for the Unity engine that loads the billing plug-in: only the members that the plug-in
// calls. There is no frame loop: a coroutine runs to its end when it is started, and
// WaitForSeconds waits on the calling thread.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine {
	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsEditor, IPhonePlayer, Android, WP8Player, MetroPlayerX86, MetroPlayerX64, MetroPlayerARM }

	public enum DeviceType { Unknown, Handheld, Console, Desktop }

	public static class Application {
		// The plug-in runs on Android here.
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static string identifier { get { return AppDomain.CurrentDomain.FriendlyName; } }
	}

	public static class SystemInfo {
		public static string deviceName { get { return Environment.MachineName; } }
		public static string deviceUniqueIdentifier { get { return Environment.MachineName + "/" + Environment.UserName; } }
		public static DeviceType deviceType { get { return DeviceType.Desktop; } }
	}

	public class Object {
		public string name { get; set; }

		// There are no scenes to unload here.
		public static void DontDestroyOnLoad(Object target) {
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
	}

	public sealed class Coroutine {
	}

	public class MonoBehaviour : Component {
		public Coroutine StartCoroutine(IEnumerator routine) {
			while (routine.MoveNext()) {
			}
			return new Coroutine();
		}
	}

	public sealed class GameObject : Object {
		private readonly List<Component> components = new List<Component>();

		public T AddComponent<T>() where T : Component, new() {
			var component = new T();
			component.gameObject = this;
			this.components.Add(component);
			return component;
		}

		public T[] GetComponents<T>() {
			return this.components.OfType<T>().ToArray();
		}
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
	}

	/// <summary>
	/// Kept in memory for the life of the process.
	/// </summary>
	public static class PlayerPrefs {
		private static readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public static int GetInt(string key, int defaultValue) { return values.TryGetValue(key, out var v) && v is int i ? i : defaultValue; }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static string GetString(string key, string defaultValue) { return values.TryGetValue(key, out var v) && v is string s ? s : defaultValue; }
		public static void SetString(string key, string value) { values[key] = value; }
	}

	public sealed class TextAsset : Object {
		public string text { get; internal set; }
	}

	/// <summary>
	/// Resources are the files in the Resources folder beside the program, loaded by name without
	/// their extension.
	/// </summary>
	public static class Resources {
		public static Object Load(string path) {
			var folder = Path.Combine(AppContext.BaseDirectory, "Resources");
			var file = Directory.Exists(folder) ? Directory.GetFiles(folder, path + ".*").FirstOrDefault() : null;
			return file == null ? null : new TextAsset { name = path, text = File.ReadAllText(file) };
		}
	}

	public sealed class WaitForSeconds {
		public WaitForSeconds(float seconds) {
			Thread.Sleep(TimeSpan.FromSeconds(seconds));
		}
	}

	/// <summary>
	/// Downloads the address in the background as soon as it is made.
	/// </summary>
	public sealed class WWW {
		private static readonly HttpClient client = new HttpClient();
		private readonly Task<string> download;

		public WWW(string url) {
			this.download = client.GetStringAsync(url);
		}

		public bool isDone { get { return this.download.IsCompleted; } }
		public string error { get { return this.download.IsFaulted ? this.download.Exception.GetBaseException().Message : null; } }
		public string text { get { return this.download.IsCompletedSuccessfully ? this.download.Result : null; } }
	}
}
