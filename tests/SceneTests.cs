/*
 * Tests scene switching between HomeScreen and MainGame, the more-apps thumbnail on each scene's
 * Canvas, and the rewarded-video unlock. The unlock is kept across launches that share a
 * persistentDataPath, and without the RewardedAds object starting the ad only logs. Timings come
 * from EngineHost.Run, and a later launch is simulated by calling Play.Start again with the saved
 * folder.
 */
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
		// Invoking onClick directly shows Loading in the same frame, and one Step completes the
		// load and hides it.
		Play.Find("PlayButton").GetComponent<Button>().onClick.Invoke();
		Assert.True(Play.Find("Loading").activeSelf);
		EngineHost.Step();
		Assert.Equal("MainGame", SceneManager.GetActiveScene().name);
		Assert.False(Play.Find("Loading").activeSelf);
		// The PluginManager object survives the switch. After going home there is exactly one
		// instance, the same object, and no duplicate.
		Assert.True(plugins);
		Program.Click("HomeButton");
		Assert.Equal("HomeScreen", SceneManager.GetActiveScene().name);
		Assert.Equal(plugins, Assert.Single(Object.FindObjectsOfType<BrivaRex.PluginManager>(true)).gameObject);
	}
}

public class MoreAppsTests
{
	[Fact]
	public void EachCanvasShowsTheMoreAppsThumbnailForItsScene()
	{
		Play.Start();
		// Thumbnail 0 sits on HomeScreen's Canvas; after Play, thumbnail 1 sits on MainGame's.
		Assert.Equal("Canvas", Play.Find("MoreAppsThumb_0").transform.parent.name);
		Assert.NotNull(Play.Find("MoreAppsThumb_0").GetComponent<UnityEngine.UI.Image>().sprite);
		Program.Click("PlayButton");
		EngineHost.Step();
		Assert.Equal("Canvas", Play.Find("MoreAppsThumb_1").transform.parent.name);
	}
}

public class UnlockTests
{
	[Fact]
	public void CameraGoesLiveAfterTheIntroAndTheUnlockButtonShowsUntilUnlocked()
	{
		Play.Start();
		Program.Click("PlayButton");
		EngineHost.Run(4.8f);
		// Camera.main is still null 4.8 s into the intro and exists by 5 s.
		Assert.Null(Camera.main);
		EngineHost.Run(0.2f);
		Assert.NotNull(Camera.main);
		Assert.True(Play.Find("UnlockButton").activeSelf);
		Assert.False(Play.Find("Puppy").activeSelf);
		// The unlock button shows, Puppy is hidden and watchedad stays 0 until the video is
		// watched.
		Assert.Equal(0, PlayerPrefs.GetInt("watchedad"));
	}

	[Fact]
	public void WatchingTheRewardedVideoUnlocksForEveryLaterStart()
	{
		Play.MainGame();
		string data = Application.persistentDataPath;
		Program.Click("UnlockButton");
		Assert.True(Play.Find("Popup").activeSelf);
		Assert.False(Play.Find("UnlockButton").activeSelf);
		// Watching unlocks at once: Puppy and FinishUnlock show, and FinishUnlock hides again
		// within 2 s.
		Program.Click("WatchButton");
		Assert.True(Play.Find("Puppy").activeSelf);
		Assert.True(Play.Find("FinishUnlock").activeSelf);
		Assert.False(Play.Find("Popup").activeSelf);
		Assert.False(Play.Find("UnlockButton").activeSelf);
		EngineHost.Run(2);
		Assert.False(Play.Find("FinishUnlock").activeSelf);

		// A new launch on the same data folder starts unlocked, with LockMarker and UnlockButton
		// hidden.
		Play.Start(data);
		Program.Click("PlayButton");
		EngineHost.Run(5);
		Assert.True(Play.Find("Puppy").activeSelf);
		Assert.False(Play.Find("LockMarker").activeSelf);
		Assert.False(Play.Find("UnlockButton").activeSelf);
	}

	[Fact]
	public void CloseHidesThePopupAndStartAdWithoutTheAdObjectOnlyLogs()
	{
		Play.MainGame();
		Program.Click("UnlockButton");
		Program.Click("CloseButton");
		Assert.False(Play.Find("Popup").activeSelf);
		Assert.True(Play.Find("UnlockButton").activeSelf);
		Object.Destroy(Play.Find("RewardedAds"));
		// Unity applies Destroy at the end of a frame, so one Step is needed before StartAd finds
		// RewardedAds gone and logs Not Found!.
		EngineHost.Step();
		GameManager.Instance.StartAd();
		Assert.Equal("Not Found!", EngineHost.log[EngineHost.log.Count - 1]);
		Assert.False(Play.Find("Puppy").activeSelf);
	}
}
