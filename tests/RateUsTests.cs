/*
 * Tests the rate prompt shown after Play: stars decide whether the store opens, launches decide
 * whether it appears, and a held item suppresses it. Later launches are simulated by calling
 * Play.Start again with the same persistentDataPath.
 */
using BrivaRex;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RateUsTests
{
	const string StoreUrl = "https://play.google.com/store/apps/details?id=com.example.sampleapp";

	/// <summary>
	/// Runs 140 s after Play and returns the prompt panel, or null if none opened.
	/// </summary>
	static GameObject PlayUntilPrompt()
	{
		Program.Click("PlayButton");
		EngineHost.Run(140);
		return Play.Find("LovingTheGamePanel(Clone)");
	}

	[Fact]
	public void AfterPlayOnTheFirstLaunchThePromptOpensAndRateNowOpensTheStore()
	{
		Play.Start();
		// 141 s on the home screen opens no prompt. It appears within 0.5 s of pressing Play, so
		// that time already counted.
		EngineHost.Run(141);
		Assert.DoesNotContain(EngineHost.log, line => line.Contains("Exception"));
		Assert.Null(Play.Find("LovingTheGamePanel(Clone)"));
		Program.Click("PlayButton");
		EngineHost.Run(0.5f);
		GameObject panel = Play.Find("LovingTheGamePanel(Clone)");
		Assert.True(panel.activeSelf);
		Text[] labels = panel.GetComponentsInChildren<Text>();
		Assert.Equal(new[] { "Ok", "Later" }, new[] { labels[0].text, labels[1].text });
		Assert.Equal("Later", PluginManager.Instance.localization.GetText("later", "?"));
		Assert.Equal("?", PluginManager.Instance.localization.GetText("missing", "?"));
		// Ok stays disabled until a star is picked. Star3 selects up to itself and leaves Star4
		// unselected.
		Assert.False(Play.Find("OkButton").GetComponent<Button>().enabled);
		Program.Click("Star3");
		Assert.Equal("StarSelected", Play.Find("Star3").GetComponent<Image>().sprite.name);
		Assert.Equal("StarUnselected", Play.Find("Star4").GetComponent<Image>().sprite.name);
		Program.Click("OkButton");
		Assert.False(panel.activeSelf);
		// Three stars open the store URL once and store RATE_THE_APP in PlayerPrefs.
		Assert.Equal(new[] { StoreUrl }, EngineHost.openedUrls);
		Assert.Equal("RATE_THE_APP", PlayerPrefs.GetString("RATE_THE_APP"));

		PluginManager.Instance.GetComponent<BrivaRex.UI.RateUs.LovingTheGame>().ShowDialog();
		// Calling ShowDialog again must not create a second dialog.
		Assert.Single(Object.FindObjectsOfType<BrivaRex.UI.RateUs.NewRateUsDialog>(true));
	}

	[Fact]
	public void OneStarOrLaterOpensNothingAndOnlyTheFirstAndThirdLaunchesPrompt()
	{
		Play.Start();
		string data = Application.persistentDataPath;
		Program.Click("RateButton");
		Assert.Empty(EngineHost.openedUrls);
		Assert.DoesNotContain(EngineHost.log, line => line.Contains("Exception"));
		PlayUntilPrompt();
		Program.Click("Star1");
		Program.Click("OkButton");
		// One star followed by Ok opens nothing.
		Assert.Empty(EngineHost.openedUrls);

		// The second launch on this data folder gets no prompt. The third does, and Later closes
		// it without storing RATE_THE_APP.
		Play.Start(data);
		Assert.Null(PlayUntilPrompt());

		Play.Start(data);
		GameObject panel = PlayUntilPrompt();
		Program.Click("LaterButton");
		Assert.False(panel.activeSelf);
		Assert.Empty(EngineHost.openedUrls);
		Assert.Equal("", PlayerPrefs.GetString("RATE_THE_APP"));
	}

	[Fact]
	public void NoPromptWhileAnItemIsHeld()
	{
		Play.Start();
		Program.Click("PlayButton");
		EngineHost.Run(138);
		// Holding Ball across the moment the prompt would appear (138 s + 3 s) keeps it from
		// opening.
		Play.Hold("Ball", new Vector2(0, -1));
		EngineHost.Run(3);
		Assert.Null(Play.Find("LovingTheGamePanel(Clone)"));
	}
}
