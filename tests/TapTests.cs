/*
 * Tests taps on scene objects and camera control in MainGame. Covered are state changes on lamps,
 * curtains, pictures, TVs, toys and a fan built at runtime, taps that count only when the press is
 * short and still, pan and pinch limits for both camera managers, and edge scrolling while an item
 * is held.
 */
using UnityEngine;
using UnityEngine.Rendering;
using Xunit;

public class TapTests
{
	[Fact]
	public void BasicInteractionsCyclesItsChildrenAndTogglesItsPlacedObject()
	{
		Play.MainGame();
		Play.Tap("Lamp");
		Assert.True(Play.Find("Glow").activeSelf);
		Assert.False(Play.Child("Lamp", "LampOff").activeSelf);
		Assert.True(Play.Child("Lamp", "LampOn").activeSelf);
		Play.Tap("Lamp");
		Assert.False(Play.Find("Glow").activeSelf);
		Assert.True(Play.Child("Lamp", "LampOff").activeSelf);

		// PlaceInMe parents Ball under Slot. A tap on Shelf then hides the placed Ball.
		Play.Find("Slot").GetComponent<ISO_PlaceInMe>().PlaceInMe(Play.Find("Ball"));
		Assert.Equal("Slot", Play.Find("Ball").transform.parent.name);
		Play.Tap("Shelf");
		Assert.False(Play.Child("Slot", "Ball").activeSelf);
	}

	[Fact]
	public void APressThatLastsOrMovesIsNoTap()
	{
		Play.MainGame();
		Vector3 p = Play.OnScreen("Lamp");
		EngineHost.Press(p.x, p.y);
		EngineHost.Run(0.3f);
		EngineHost.Release();
		// A 20 px move also cancels the tap, so after both presses the lamp is still off.
		EngineHost.Press(p.x, p.y);
		EngineHost.Move(p.x + 20, p.y);
		EngineHost.Release();
		Assert.False(Play.Find("Glow").activeSelf);
		Assert.True(Play.Child("Lamp", "LampOff").activeSelf);
	}

	[Fact]
	public void StateSwitchesInEachAnimType()
	{
		Play.MainGame();
		Play.Tap("Curtain");
		Assert.True(Play.Child("Curtain", "Closed").activeSelf);
		Assert.False(Play.Child("Curtain", "Open").activeSelf);

		Play.Tap("Picture");
		// The picture's tap swaps sorting orders so that Back draws above Front.
		Assert.Equal(1, Play.Child("Picture", "Back").GetComponent<SortingGroup>().sortingOrder);
		Assert.Equal(0, Play.Child("Picture", "Front").GetComponent<SortingGroup>().sortingOrder);

		Play.Tap("TV");
		Assert.True(Play.Child("TV", "TurningOn").activeSelf);
		// The TV collider is off during the 0.8 s TurningOn transition, so taps are ignored until
		// On is reached.
		Assert.False(Play.Find("TV").GetComponent<BoxCollider2D>().enabled);
		EngineHost.Run(0.8f);
		Assert.True(Play.Child("TV", "On").activeSelf);
		Assert.False(Play.Child("TV", "TurningOn").activeSelf);
		Assert.True(Play.Find("TV").GetComponent<BoxCollider2D>().enabled);
		Play.Tap("TV");
		Assert.True(Play.Child("TV", "TurningOff").activeSelf);
		EngineHost.Run(0.5f);
		Assert.True(Play.Child("TV", "Off").activeSelf);
		Assert.False(Play.Child("TV", "TurningOff").activeSelf);

		Play.Tap("Toy");
		Assert.True(Play.Child("Toy", "Squeak").activeSelf);
		EngineHost.Run(0.6f);
		Assert.True(Play.Child("Toy", "Idle").activeSelf);
		Assert.False(Play.Child("Toy", "Squeak").activeSelf);

		// Builds a fan at runtime. Only children tagged State are switched, and Step lets the
		// newly added ISO_StateSwitch initialise before the tap.
		GameObject fan = new GameObject("Fan");
		fan.transform.position = new Vector3(5, 2.5f, 0);
		fan.AddComponent<BoxCollider2D>().size = new Vector2(0.8f, 0.8f);
		new GameObject("Shadow").transform.SetParent(fan.transform);
		GameObject still = new GameObject("Still") { tag = "State" }, spinning = new GameObject("Spinning") { tag = "State" };
		still.transform.SetParent(fan.transform);
		spinning.transform.SetParent(fan.transform);
		spinning.SetActive(false);
		fan.AddComponent<ISO_StateSwitch>();
		EngineHost.Step();
		Play.Tap("Fan");
		Assert.True(spinning.activeSelf);
		Assert.False(still.activeSelf);
	}

	[Fact]
	public void TheSoundManagerPlaysAndDelayMStartsItsAnimatorAfterASecond()
	{
		Play.Start();
		Program.Click("PlayButton");
		EngineHost.Run(0.9f);
		// The clock's Animator stays off at 0.9 s and is on by 1.1 s after Play.
		Assert.False(Play.Find("Clock").GetComponent<Animator>().enabled);
		EngineHost.Run(0.2f);
		Assert.True(Play.Find("Clock").GetComponent<Animator>().enabled);
		EngineHost.Run(4);
		Play.Tap("Radio");
		Assert.True(Play.Find("Radio").GetComponent<AudioSource>().isPlaying);
	}
}

public class CameraTests
{
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void OneFingerPansWithinBoundsAndTwoZoomWithinThreeToSeven(bool iso)
	{
		Play.MainGame();
		Transform cam = Camera.main.transform;
		// The iso case swaps CamManager for ISO_CamManager so that the same asserts cover both.
		if (iso)
		{
			cam.GetComponent<CamManager>().enabled = false;
			cam.gameObject.AddComponent<ISO_CamManager>();
			EngineHost.Step();
		}
		EngineHost.Press(640, 600);
		// A finger move of 100 px left and 50 px up moves the camera to (2, -1), opposite the
		// finger.
		EngineHost.Move(540, 650);
		Assert.Equal(2, cam.position.x, 3);
		Assert.Equal(-1, cam.position.y, 3);
		// A far drag to the right clamps the camera x at -12.8.
		EngineHost.Move(2000, 650);
		Assert.Equal(-12.8f, cam.position.x, 3);
		EngineHost.Release();

		// Starting from size 5, each pinch of -100 adds one and each +100 removes one, clamped to
		// between 3 and 7.
		EngineHost.Pinch(-100);
		Assert.Equal(6, Camera.main.orthographicSize, 3);
		for (int i = 0; i < 3; i++) EngineHost.Pinch(-100);
		Assert.Equal(7, Camera.main.orthographicSize);
		for (int i = 0; i < 6; i++) EngineHost.Pinch(100);
		Assert.Equal(3, Camera.main.orthographicSize);
		EngineHost.Pinch(100);
		// Reaching each limit logs its flurry line once, even when pinched past it.
		Assert.Single(EngineHost.log, "sent flurry 7");
		Assert.Single(EngineHost.log, "sent flurry 3");
	}

	[Fact]
	public void WhileAnItemIsHeldNearAnEdgeTheCameraScrolls()
	{
		Play.MainGame();
		Play.Tap("Teddy");
		Play.Hold("Girl", Play.World("Girl"), 1);
		EngineHost.Run(1);
		EngineHost.Release();
		Assert.Equal(0, Camera.main.transform.position.y, 1);
		// Holding Ball near the right edge for 0.3 s scrolls the camera right and leaves the zoom
		// at 5.
		Play.Hold("Ball", new Vector2(7.5f, -1));
		EngineHost.Run(0.3f);
		Assert.True(Camera.main.transform.position.x > 0.5f);
		Assert.Equal(0, Camera.main.orthographicSize - 5);
	}
}
