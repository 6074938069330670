// Stand-in for the Unity engine (not the engine itself): coroutines, time, input, the device,
// player preferences, logging and the editor-only attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done;
		int readyFrame;
		float resumeAt;
		Coroutine waitCoroutine;
		WWW waitRequest;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			stack.Push(routine);
		}

		internal bool Ready
		{
			get
			{
				return Time.frameCount >= readyFrame && Time.time + 0.0001f >= resumeAt
					&& (waitCoroutine == null || waitCoroutine.done) && (waitRequest == null || waitRequest.isDone);
			}
		}

		/// <summary>Runs to the next yield and records what it waits for.</summary>
		internal void Advance()
		{
			waitCoroutine = null;
			waitRequest = null;
			resumeAt = 0;
			readyFrame = Time.frameCount + 1;
			while (!done && stack.Count > 0)
			{
				IEnumerator top = stack.Peek();
				bool more = false, ran = false;
				EngineHost.Guard(() => { more = top.MoveNext(); ran = true; });
				if (!ran) break;
				if (!more)
				{
					stack.Pop();
					continue;
				}
				object current = top.Current;
				if (current is IEnumerator nested) stack.Push(nested);
				else
				{
					if (current is WaitForSeconds wait) resumeAt = Time.time + wait.seconds;
					waitCoroutine = current as Coroutine;
					waitRequest = current as WWW;
					return;
				}
			}
			done = true;
		}
	}

	public static class Time
	{
		public static int frameCount { get; internal set; }
		/// <summary>
		/// Fixed at 1/60 in this stub, so each frame adds exactly a sixtieth of a second; Unity
		/// measures deltaTime from real frame times.
		/// </summary>
		public static float deltaTime { get { return 1f / 60f; } }
		public static float time { get { return frameCount * deltaTime; } }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
	}

	public static class Input
	{
		internal static Touch[] touches = new Touch[0];
		public static Vector3 mousePosition { get; internal set; }
		public static int touchCount { get { return touches.Length; } }
		public static Touch GetTouch(int index) { return touches[index]; }
	}

	public static class Screen
	{
		/// <summary>
		/// A fixed 1280 by 720 here, unlike Unity, which reports the real display or window size.
		/// </summary>
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
	}

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		public static string persistentDataPath { get { return EngineHost.persistentDataPath; } }
		public static string streamingAssetsPath { get { return EngineHost.streamingAssetsPath; } }
		public static NetworkReachability internetReachability { get { return EngineHost.internetReachability; } }

		/// <summary>
		/// Only records and prints the URL in this stub; Unity hands it to the system to open.
		/// </summary>
		public static void OpenURL(string url)
		{
			EngineHost.openedUrls.Add(url);
			Console.WriteLine("[open URL] " + url);
		}
	}

	/// <summary>Kept in a file under Application.persistentDataPath, written on every change.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		internal static void Reload() { values = null; }

		static Dictionary<string, string> Values
		{
			get
			{
				if (values == null)
				{
					values = new Dictionary<string, string>();
					if (File.Exists(FilePath))
						foreach (string line in File.ReadAllLines(FilePath))
						{
							int tab = line.IndexOf('\t');
							if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1);
						}
				}
				return values;
			}
		}

		static void Set(string key, string value)
		{
			Values[key] = value;
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllLines(FilePath, values.Select(p => p.Key + "\t" + p.Value));
		}

		static string Get(string key) { string v; return Values.TryGetValue(key, out v) ? v : null; }

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
		public static void SetFloat(string key, float value) { Set(key, value.ToString("R", CultureInfo.InvariantCulture)); }
		public static void SetString(string key, string value) { Set(key, value); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { int v; return int.TryParse(Get(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : defaultValue; }
		public static float GetFloat(string key, float defaultValue) { float v; return float.TryParse(Get(key), NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : defaultValue; }
		public static string GetString(string key) { return Get(key) ?? ""; }
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			EngineHost.log.Add(message + "");
			Console.WriteLine(message);
		}

		public static void LogError(object message)
		{
			EngineHost.log.Add(message + "");
			Console.Error.WriteLine(message);
		}
	}

	/// <summary>Editor drawing: nothing is drawn here.</summary>
	public static class Gizmos
	{
		public static Color color { get; set; }
		public static void DrawLine(Vector3 from, Vector3 to) { }
	}

	public sealed class HideInInspector : Attribute { }

	public sealed class RangeAttribute : Attribute
	{
		/// <summary>
		/// The bounds are ignored here; Unity's RangeAttribute keeps them as min and max.
		/// </summary>
		public RangeAttribute(float min, float max) { }
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();
		public static int Range(int min, int max) { return max <= min ? min : random.Next(min, max); }
		/// <summary>
		/// Unity's float Range can return max itself; here NextDouble stays below 1, so max is
		/// never returned.
		/// </summary>
		public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
	}

	public static class LayerMask
	{
		static readonly string[] builtIn = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };

		public static int NameToLayer(string layerName)
		{
			int layer = Array.IndexOf(builtIn, layerName);
			if (layer >= 0 && layerName != "") return layer;
			return EngineHost.layers.TryGetValue(layerName, out layer) ? layer : -1;
		}
	}
}
