using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as the example does, in a fresh world with its own data folder.</summary>
static class Play
{
	public static void Start(string dataFolder = null)
	{
		EngineHost.Reset();
		EngineHost.persistentDataPath = dataFolder ?? Directory.CreateTempSubdirectory("game-test").FullName;
		EngineHost.streamingAssetsPath = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
		Scenes.Register();
		SceneManager.LoadScene("HomeScreen");
		EngineHost.Step();
		EngineHost.Step();
	}

	/// <summary>HomeScreen's Play button, then the 4.9 s intro.</summary>
	public static void MainGame()
	{
		Start();
		Program.Click("PlayButton");
		EngineHost.Run(5);
	}

	public static GameObject Find(string name) { return Program.Find(name); }

	/// <summary>The child of that name under the named object.</summary>
	public static GameObject Child(string parent, string name)
	{
		foreach (Transform t in Find(parent).GetComponentsInChildren<Transform>())
			if (t.name == name) return t.gameObject;
		foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>(true))
			if (t.name == name && t.parent && t.parent.name == parent) return t.gameObject;
		return null;
	}

	public static Vector3 World(string name) { return Find(name).transform.position; }

	/// <summary>
	/// Presses the object grabUp units above its pivot and drags so that its pivot settles on
	/// target, allowing for the lift above the finger; released before the camera's edge scroll.
	/// </summary>
	public static void Drag(string name, Vector2 target, float grabUp = 0, float lift = 120)
	{
		Hold(name, target, grabUp, lift);
		EngineHost.Release();
	}

	/// <summary>Drag without the release.</summary>
	public static void Hold(string name, Vector2 target, float grabUp = 0, float lift = 120)
	{
		Camera cam = Camera.main;
		Vector3 pivot = cam.WorldToScreenPoint(World(name));
		Vector3 press = cam.WorldToScreenPoint(World(name) + new Vector3(0, grabUp, 0));
		Vector3 pointer = cam.WorldToScreenPoint(target) - (pivot - press) - new Vector3(0, lift, 0);
		EngineHost.Press(press.x, press.y);
		EngineHost.Move(pointer.x, pointer.y);
		EngineHost.Run(0.25f);
	}

	public static void Tap(string name) { Tap(World(name)); }

	public static void Tap(Vector2 world)
	{
		Vector3 p = Camera.main.WorldToScreenPoint(world);
		EngineHost.Press(p.x, p.y);
		EngineHost.Release();
	}

	public static Vector3 OnScreen(string name) { return Camera.main.WorldToScreenPoint(Find(name).transform.position); }
}
