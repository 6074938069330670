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

	public static Vector3 OnScreen(string name) { return Camera.main.WorldToScreenPoint(Find(name).transform.position); }
}
