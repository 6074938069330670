/*
 * Runs the game with no engine front end: it sets the host's data folders, registers the
 * code-built scenes, loads HomeScreen and steps the host twice, then reads standard input line by
 * line. Each line is echoed and split into a command word and the rest. Command turns that into
 * simulated touches and clicks on EngineHost, or into printouts of objects, the scene and stored
 * prefs. Input it can't use prints the help text.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The start: does the host's part. It registers the game's scenes as the build settings, loads
/// HomeScreen, and runs frames as it reads typed commands from standard input until it ends.
/// PlayerPrefs are kept in PERSISTENT_DATA_PATH, or in PersistentData beside the program.
/// </summary>
public static class Program
{
	public const string Help = "Commands: press X Y, move X Y, release, tap X Y, pinch D, wait S, click NAME, list, show NAME, scene, pref KEY";

	public static void Main()
	{
		EngineHost.persistentDataPath = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH") ?? Path.Combine(AppContext.BaseDirectory, "PersistentData");
		EngineHost.streamingAssetsPath = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
		Scenes.Register();
		SceneManager.LoadScene("HomeScreen");
		EngineHost.Step();
		EngineHost.Step();
		Console.WriteLine(Help);
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			Console.WriteLine("> " + line);
			// Splitting into at most two parts keeps the rest of the line whole, so "show Main
			// Camera" gives ["show", "Main Camera"] and names with spaces reach Find and Click
			// intact; an empty or all-space line gives an empty array.
			Command(line.Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries));
		}
	}

	/// <summary>
	/// Invariant culture makes "1.5" parse the same in any locale; text that isn't a number throws
	/// FormatException, which Command catches.
	/// </summary>
	static float Number(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }

	static void Command(string[] words)
	{
		if (words.Length == 0) return;
		// The rest is split again for the numeric commands: "press 10 20" gives args ["10", "20"].
		string[] args = words.Length > 1 ? words[1].Split(' ', StringSplitOptions.RemoveEmptyEntries) : new string[0];
		try
		{
			switch (words[0])
			{
				case "press": EngineHost.Press(Number(args[0]), Number(args[1])); break;
				case "move": EngineHost.Move(Number(args[0]), Number(args[1])); break;
				case "release": EngineHost.Release(); break;
				case "tap": EngineHost.Press(Number(args[0]), Number(args[1])); EngineHost.Release(); break;
				case "pinch": EngineHost.Pinch(Number(args[0])); break;
				case "wait": EngineHost.Run(Number(args[0])); break;
				case "click": Click(words[1]); break;
				case "list":
					// Only active objects are listed, each with its screen position where it has
					// one.
					foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>(false)) Console.WriteLine("  " + t.name + " " + OnScreen(t));
					break;
				case "show":
					// Unlike list, Find also searches inactive objects.
					GameObject go = Find(words[1]);
					if (go) Show(go.transform, "  ");
					else Console.WriteLine("  no object " + words[1]);
					break;
				case "scene": Console.WriteLine("  " + SceneManager.GetActiveScene().name); break;
				case "pref": Console.WriteLine("  " + words[1] + " = " + (PlayerPrefs.HasKey(words[1]) ? PlayerPrefs.GetString(words[1]) : "(not set)")); break;
				default: Console.WriteLine(Help); break;
			}
		}
		catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is InvalidOperationException)
		{
			// Missing arguments throw IndexOutOfRangeException and bad numbers throw
			// FormatException; both end here with the help text, while any other exception leaves
			// Main.
			Console.WriteLine(Help);
		}
	}

	public static GameObject Find(string name)
	{
		// This is the first match by name, inactive objects included, or null when nothing
		// matches.
		return UnityEngine.Object.FindObjectsOfType<Transform>(true).FirstOrDefault(t => t.name == name)?.gameObject;
	}

	/// <summary>The event system's click: one frame, in which the button's onClick runs.</summary>
	public static void Click(string name)
	{
		Button button = UnityEngine.Object.FindObjectsOfType<Button>(false).FirstOrDefault(b => b.name == name);
		if (button == null || !button.enabled) Console.WriteLine("  no clickable button " + name);
		EngineHost.Click(button);
	}

	static string OnScreen(Transform t)
	{
		Camera cam = Camera.main;
		// UI objects, and a scene with no main camera, give an empty string.
		if (cam == null || t is RectTransform) return "";
		Vector3 p = cam.WorldToScreenPoint(t.position);
		return "at screen (" + Math.Round(p.x) + ", " + Math.Round(p.y) + ")";
	}

	static void Show(Transform t, string indent)
	{
		GameObject go = t.gameObject;
		string text = indent + go.name + (go.activeSelf ? "" : " (inactive)") + " position " + t.position + " " + OnScreen(t)
			+ " parent " + (t.parent ? t.parent.name : "-");
		var sprite = go.GetComponent<SpriteRenderer>();
		if (sprite && sprite.enabled) text += " sprite " + (sprite.sprite ? sprite.sprite.name : "none");
		var label = go.GetComponent<Text>();
		if (label) text += " text \"" + label.text + "\"";
		var audio = go.GetComponent<AudioSource>();
		if (audio && audio.isPlaying) text += " played " + (audio.clip ? audio.clip.name : "nothing");
		Console.WriteLine(text);
		// Children print depth first, each level two spaces further in.
		for (int i = 0; i < t.childCount; i++) Show(t.GetChild(i), indent + "  ");
	}
}
