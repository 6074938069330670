/*
 * Tests dragging characters and items in the main game scene with simulated presses and moves.
 * They cover seats (stool, couch, bed) and refusal of an occupied one, falling to the floor, items
 * following hand hold points, and depth (z) that follows position. Each test starts from
 * Play.MainGame.
 */
using UnityEngine;
using Xunit;

public class CharacterTests
{
	/// <summary>
	/// World point on the stool, used as a drop target by several tests.
	/// </summary>
	static readonly Vector2 Stool = new Vector2(-2.8f, -1.6f);

	[Fact]
	public void PressPicksTheCharacterUpAndAFreeSeatSitsIt()
	{
		Play.MainGame();
		Assert.True(Play.Find("Marker").activeSelf);
		Play.Drag("Boy", Stool, 1);
		GameObject boy = Play.Find("Boy");
		Assert.False(Play.Find("Marker").activeSelf);
		Assert.Equal("Stool", boy.transform.parent.name);
		Assert.True(boy.GetComponent<DragDrop>().Sit.activeSelf);
		// On the stool the sitting pose is expected mirrored (negative x scale); on the couch the
		// test expects a positive one.
		Assert.True(boy.GetComponent<DragDrop>().Sit.transform.localScale.x < 0);
		Assert.True(Play.Child("Stool", "Occupied").activeSelf);

		// Pressing 30 pixels above the boy's screen point must lift him off the seat at once,
		// before any release or move.
		Vector3 p = Play.OnScreen("Boy") + new Vector3(0, 30, 0);
		EngineHost.Press(p.x, p.y);
		Assert.Null(boy.transform.parent);
		Assert.True(boy.GetComponent<DragDrop>().Stand.activeSelf);
		Assert.False(Play.Child("Stool", "Occupied").activeSelf);
		EngineHost.Release();
		Play.Drag("Boy", new Vector2(-5, -1.6f), 1);
		Assert.Equal("Bed", boy.transform.parent.name);
	}

	[Fact]
	public void AnOccupiedSeatIsRefused()
	{
		Play.MainGame();
		Play.Drag("Boy", Stool, 1);
		Play.Drag("Girl", Stool, 1);
		Assert.Null(Play.Find("Girl").transform.parent);
		Assert.True(Play.Find("Girl").GetComponent<ISO_Character>().Stand.activeSelf);
		Assert.Equal("Stool", Play.Find("Boy").transform.parent.name);
	}

	[Fact]
	public void ABedLaysTheCharacterDownWithItsBlanketInFront()
	{
		Play.MainGame();
		Play.Drag("Boy", new Vector2(-5, -1.6f), 1);
		EngineHost.Step();
		DragDrop boy = Play.Find("Boy").GetComponent<DragDrop>();
		Assert.True(boy.Sleep.activeSelf);
		Assert.Equal("Bed", boy.transform.parent.name);
		// The blanket must sit 0.01 in front of the sleeping pose in z, checked to three digits.
		Assert.Equal(boy.Sleep.transform.position.z - 0.01f, Play.World("Symbol 4").z, 3);
	}

	[Fact]
	public void DroppedOnTheWallItFallsUntilItMeetsTheFloor()
	{
		Play.MainGame();
		Play.Drag("Boy", new Vector2(-3, 1.5f), 1);
		EngineHost.Run(1);
		float y = Play.World("Boy").y;
		// One second after the drop at y 1.5 the boy is between 0.6 and 1. A second later his y is
		// unchanged, so the fall has stopped.
		Assert.InRange(y, 0.6f, 1);
		EngineHost.Run(1);
		Assert.Equal(y, Play.World("Boy").y);
	}

	[Fact]
	public void ItemsInItsHandsFollowItsHoldPoints()
	{
		Play.MainGame();
		Play.Drag("Teddy", Play.World("FrontHold"));
		Assert.Equal(Play.Find("Teddy"), Play.Find("Boy").GetComponent<DragDrop>().FrontHandObj);
		Play.Drag("Boy", Stool, 1);
		EngineHost.Run(0.2f);
		GameObject hold = Play.Find("Boy").GetComponent<DragDrop>().Sit_FHold;
		Assert.Equal(hold.transform, Play.Find("Teddy").transform.parent);
		Assert.Equal(hold.transform.position.x, Play.World("Teddy").x, 1);
	}

	[Fact]
	public void TheIsoCharacterSitsAndTakesItsDepthFromTheFurniture()
	{
		Play.MainGame();
		Assert.Equal(-1, Play.World("Girl").z);
		Vector3 press = Camera.main.WorldToScreenPoint(Play.World("Girl") + new Vector3(0, 1, 0));
		Vector3 couch = Camera.main.WorldToScreenPoint(new Vector2(-1, -1.6f));
		EngineHost.Press(press.x, press.y);
		// Net 48 pixels below the couch's screen point; at 72 pixels per unit (size 5 over a
		// 720-pixel height) that is about 0.67 units.
		EngineHost.Move(couch.x, couch.y - 120 + 72);
		EngineHost.Run(0.25f);
		ISO_Character girl = Play.Find("Girl").GetComponent<ISO_Character>();
		Assert.True(girl.istouchingset);
		// While touching the couch, the girl's z is 0.01 in front of it.
		Assert.Equal(Play.World("Couch").z - 0.01f, Play.World("Girl").z, 3);
		EngineHost.Release();
		Assert.Equal("Couch", girl.transform.parent.name);
		Assert.True(girl.Sit.activeSelf);
		Assert.True(girl.Sit.transform.localScale.x > 0);
		Assert.True(Play.Child("Couch", "Occupied").activeSelf);
		Play.Drag("Girl", new Vector2(2, -2), 1);
		Assert.Equal(-2, Play.World("Girl").z, 1);
		Play.Drag("Girl", Stool, 1);
		Assert.Equal("Stool", girl.transform.parent.name);
	}

	[Fact]
	public void DepthFollowsPositionSoLowerItemsDrawInFront()
	{
		Play.MainGame();
		// Expected depths are sums of coordinates and offsets: -1.6 - 0.4 - 5 - 1 = -8 for the
		// bed, and -1.6 - 0.4 - 2.8 - 0.6 = -5.4 for the stool.
		Assert.Equal(-1.6f - 0.4f - 5 - 1, Play.World("Bed").z, 3);
		Assert.Equal(-1.6f - 0.4f - 2.8f - 0.6f, Play.World("Stool").z, 3);
		float before = Play.World("Ball").z;
		Play.Drag("Ball", new Vector2(0.5f, -4));
		// For the ball at (0.5, -4) the sum is -4, checked to one digit, and it must be lower than
		// its starting z.
		Assert.Equal(-4 - 0.25f + 0.5f - 0.25f, Play.World("Ball").z, 1);
		Assert.True(Play.World("Ball").z < before);
		Play.Hold("Book", new Vector2(10, -1));
		// A held item at (10, -1) must keep its z within 0.5 of its own y.
		Assert.InRange(Play.World("Book").z, Play.World("Book").y - 0.5f, Play.World("Book").y + 0.5f);
	}
}
