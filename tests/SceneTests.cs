using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class SceneTests
{
	[Fact]
	public void PlayLoadsMainGameShowingLoadingAndHomeGoesBack()
	{
		Play.Start();
		GameObject plugins = Play.Find("PluginManager");
		Play.Find("PlayButton").GetComponent<Button>().onClick.Invoke();
		Assert.True(Play.Find("Loading").activeSelf);
		EngineHost.Step();
		Assert.Equal("MainGame", SceneManager.GetActiveScene().name);
		Assert.False(Play.Find("Loading").activeSelf);
		Assert.True(plugins);
		Program.Click("HomeButton");
		Assert.Equal("HomeScreen", SceneManager.GetActiveScene().name);
		Assert.Equal(plugins, Assert.Single(Object.FindObjectsOfType<BrivaRex.PluginManager>(true)).gameObject);
	}
}
