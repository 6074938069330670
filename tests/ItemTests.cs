/*
 * Scene-level tests of dressing, feeding, holding and drinking in MainGame, driven only by
 * simulated presses, moves, releases and timed frame runs. Each test first calls Play.MainGame, so
 * it starts from a freshly loaded scene after the intro. It then checks sprites, activeSelf,
 * parents and positions of named objects. Play.Drag moves the pointer so that an object's pivot
 * lands on a world target, and Play.Hold does the same without releasing, so mid-drag states such
 * as raised arms or drinking can be inspected. EngineHost.Run advances simulated seconds so that
 * timed animations and falls finish.
 */
using UnityEngine;
using Xunit;

public class ClothesTests
{
	[Fact]
	public void DroppedOnTheCharacterClothesAreWornAndThePieceWornBeforeDrops()
	{
		Play.MainGame();
		DragDrop boy = Play.Find("Boy").GetComponent<DragDrop>();
		// A drop at (-3, 0) lands on the boy, and the asserts below show the shirt is worn.
		Play.Drag("RedShirt", new Vector2(-3, 0));
		Assert.Equal("Top", boy.Stand_Top.GetComponent<SpriteRenderer>().sprite.name);
		// Assert.Same checks identity: the sit and sleep poses take the exact sprite instances
		// from the shirt's Top and TopSleep children.
		Assert.Same(Play.Child("RedShirt", "Top").GetComponent<SpriteRenderer>().sprite, boy.Sit_Top.GetComponent<SpriteRenderer>().sprite);
		Assert.Same(Play.Child("RedShirt", "TopSleep").GetComponent<SpriteRenderer>().sprite, boy.Sleep_Top.GetComponent<SpriteRenderer>().sprite);
		// The worn shirt is hidden and the previously worn BlueShirt is made active again.
		Assert.False(Play.Find("RedShirt").activeSelf);
		Assert.True(Play.Find("BlueShirt").activeSelf);
		// After half a simulated second the dropped BlueShirt has fallen below the boy's pivot,
		// and the ClothChange clip is set on his AudioSource.
		EngineHost.Run(0.5f);
		Assert.True(Play.World("BlueShirt").y < Play.World("Boy").y);
		Assert.Equal("ClothChange", boy.GetComponent<AudioSource>().clip.name);
	}

	[Fact]
	public void TheNullPieceClearsHeadgearAndATapOnWornHeadgearTakesItOff()
	{
		Play.MainGame();
		DragDrop boy = Play.Find("Boy").GetComponent<DragDrop>();
		// A grab one unit above the pivot (grabUp 1) moves the boy to (-2.8, -1.6), which the next
		// asserts show seats him on the stool wearing headgear.
		Play.Drag("Boy", new Vector2(-2.8f, -1.6f), 1);
		Assert.NotNull(boy.Sit_HeadG.GetComponent<SpriteRenderer>().sprite);
		// A tap on the worn headgear HG takes it off: the sit sprite is cleared, the stand
		// collider is disabled and Cap returns to the scene.
		Play.Tap("HG");
		Assert.Equal("Stool", boy.transform.parent.name);
		Assert.Null(boy.Sit_HeadG.GetComponent<SpriteRenderer>().sprite);
		Assert.False(boy.Stand_HeadG.GetComponent<BoxCollider2D>().enabled);
		Assert.True(Play.Find("Cap").activeSelf);
		// NullHat stays hidden while no headgear is worn. It shows once Cap is worn, and dropping
		// it clears the headgear and brings Cap back.
		Assert.False(Play.Find("NullHat").activeSelf);
		EngineHost.Run(0.5f);
		Play.Drag("Cap", new Vector2(-3, 0));
		Assert.NotNull(boy.Stand_HeadG.GetComponent<SpriteRenderer>().sprite);
		Assert.True(Play.Find("NullHat").activeSelf);
		EngineHost.Run(0.5f);
		Play.Drag("NullHat", new Vector2(-3, 0));
		Assert.Null(boy.Sit_HeadG.GetComponent<SpriteRenderer>().sprite);
		Assert.True(Play.Find("Cap").activeSelf);
	}

	[Fact]
	public void IsoClothesAreWornByTheIsoCharacter()
	{
		Play.MainGame();
		ISO_Character girl = Play.Find("Girl").GetComponent<ISO_Character>();
		// Crown is dragged to (-5.1, 3.5), then held there, and its y stays 3.5 while held. After
		// release and one second it is dragged onto the girl at (3, 0).
		Play.Drag("Crown", new Vector2(-5.1f, 3.5f));
		Play.Hold("Crown", new Vector2(-5.1f, 3.5f));
		Assert.Equal(3.5f, Play.World("Crown").y, 1);
		EngineHost.Release();
		EngineHost.Run(1);
		Play.Drag("Crown", new Vector2(3, 0));
		// The iso character takes the Crown's HeadStand child sprite for its standing headgear.
		// Crown is hidden and the Bow worn before it reappears.
		Assert.Same(Play.Child("Crown", "HeadStand").GetComponent<SpriteRenderer>().sprite, girl.Stand_HeadG.GetComponent<SpriteRenderer>().sprite);
		Assert.False(Play.Find("Crown").activeSelf);
		Assert.True(Play.Find("Bow").activeSelf);
	}

	[Fact]
	public void APressThatLastsIsNoTapOnHeadgear()
	{
		Play.MainGame();
		Vector3 p = Play.OnScreen("HG");
		// A press lasting 0.3 s before release is not a tap, so the headgear stays worn.
		EngineHost.Press(p.x, p.y);
		EngineHost.Run(0.3f);
		EngineHost.Release();
		Assert.NotNull(Play.Find("Boy").GetComponent<DragDrop>().Stand_HeadG.GetComponent<SpriteRenderer>().sprite);
	}
}

public class FoodTests
{
	/// <summary>
	/// World point of the cookie jar. A tap here spawns a Cookie(Clone).
	/// </summary>
	static readonly Vector2 CookieJar = new Vector2(5.7f, -3.1f);

	/// <summary>
	/// Passing false makes FindObjectsOfType skip inactive objects, so only active objects with
	/// exactly this name are counted.
	/// </summary>
	static int Count(string name)
	{
		int n = 0;
		foreach (Transform t in Object.FindObjectsOfType<Transform>(false)) if (t.name == name) n++;
		return n;
	}

	[Fact]
	public void ASpawnedItemDroppedOnTheMouthIsEaten()
	{
		Play.MainGame();
		Play.Tap(CookieJar);
		EngineHost.Run(0.5f);
		Spawner jar = Play.Find("CookieJar").GetComponent<Spawner>();
		// Spawner.count tracks live spawned items: one after the tap, and back to zero once the
		// cookie is eaten.
		Assert.Equal(1, jar.count);
		GameObject cookie = Play.Find("Cookie(Clone)");
		Play.Drag("Cookie(Clone)", Play.World("Mouth"));
		Assert.True(Play.Child("Mouth", "EatAnim").activeSelf);
		// The cookie is hidden at once but destroyed only after the eat animation. After 1.5 s,
		// the Unity-null check on the destroyed object makes Assert.False(cookie) pass.
		Assert.False(cookie.GetComponent<SpriteRenderer>().enabled);
		Assert.Equal(0, jar.count);
		EngineHost.Run(1.5f);
		Assert.False(cookie);
		Assert.False(Play.Child("Mouth", "EatAnim").activeSelf);
	}

	[Fact]
	public void TheSpawnerStopsAtItsLimitAndADragDoesNotSpawn()
	{
		Play.MainGame();
		Vector3 p = Camera.main.WorldToScreenPoint(CookieJar);
		// A press that moves 40 px before release is a drag, not a tap, so nothing spawns.
		EngineHost.Press(p.x, p.y);
		EngineHost.Move(p.x + 40, p.y);
		EngineHost.Release();
		Assert.Equal(0, Count("Cookie(Clone)"));
		// Four taps 0.5 s apart yield only three cookies. At that limit the jar hides its sprite
		// and shows EmptyPlate.
		for (int i = 0; i < 4; i++)
		{
			Play.Tap(CookieJar);
			EngineHost.Run(0.5f);
		}
		Assert.Equal(3, Count("Cookie(Clone)"));
		Assert.False(Play.Find("CookieJar").GetComponent<SpriteRenderer>().enabled);
		Assert.True(Play.Child("CookieJar", "EmptyPlate").activeSelf);
	}

	[Fact]
	public void FoodIsTrashedInTheBinAndFilledInTheDispenser()
	{
		Play.MainGame();
		Play.Tap(CookieJar);
		EngineHost.Run(0.5f);
		Play.Drag("Cookie(Clone)", Play.World("Dustbin"));
		// Unity applies Destroy at the end of a frame, so one Step is needed before the clone
		// count drops to zero.
		EngineHost.Step();
		Assert.Equal(0, Count("Cookie(Clone)"));
		Assert.True(Play.Find("TrashAnim").activeSelf);
		Assert.Equal(0, Play.Find("CookieJar").GetComponent<Spawner>().count);

		// The cup is not trashed in the bin. The drop must log no exception and leave Cup in the
		// scene.
		Play.Drag("Cup", Play.World("Dustbin"));
		Assert.DoesNotContain(EngineHost.log, line => line.Contains("Exception"));
		Assert.True(Play.Find("Cup"));
		// On the dispenser the cup swaps Empty for Filled and settles at PlaceInside's height.
		Play.Drag("Cup", Play.World("Dispenser"));
		EngineHost.Run(0.5f);
		Assert.True(Play.Child("Cup", "Filled").activeSelf);
		Assert.False(Play.Child("Cup", "Empty").activeSelf);
		Assert.Equal(Play.World("PlaceInside").y, Play.World("Cup").y, 1);
	}

	[Fact]
	public void FoodOnARaisedHandIsHeldAndPickingItUpFreesTheHand()
	{
		Play.MainGame();
		DragDrop boy = Play.Find("Boy").GetComponent<DragDrop>();
		// Dropped on FrontHold, the cup is parented there and isHoldF is set. Dragging it away
		// clears both.
		Play.Drag("Cup", Play.World("FrontHold"));
		Assert.True(boy.isHoldF);
		Assert.Equal("FrontHold", Play.Find("Cup").transform.parent.name);
		Play.Drag("Cup", new Vector2(0, -3));
		Assert.False(boy.isHoldF);
		Assert.Null(Play.Find("Cup").transform.parent);
	}

	[Fact]
	public void IsoFoodOnTheIsoCharactersRaisedHandIsHeld()
	{
		Play.MainGame();
		ISO_Character girl = Play.Find("Girl").GetComponent<ISO_Character>();
		// A tap at (7.7, -3.1) spawns the Soup(Clone) that the following drags use, without
		// logging any exception.
		Play.Tap(new Vector2(7.7f, -3.1f));
		EngineHost.Run(0.5f);
		Assert.DoesNotContain(EngineHost.log, line => line.Contains("Exception"));
		Play.Drag("Soup(Clone)", Play.World("FHP"));
		Assert.True(girl.isHoldF);
		Assert.Equal(Play.Find("Soup(Clone)"), girl.FrontHandObj);
		Play.Drag("Soup(Clone)", new Vector2(4, -3));
		Assert.False(girl.isHoldF);
		// Dropped at y 1.6, on the wall, the soup falls and comes to rest between 0.9 and 1.3.
		Play.Drag("Soup(Clone)", new Vector2(4, 1.6f));
		EngineHost.Run(1);
		Assert.InRange(Play.World("Soup(Clone)").y, 0.9f, 1.3f);
	}

	[Fact]
	public void FoodDroppedOnTheWallFalls()
	{
		Play.MainGame();
		Play.Drag("Cup", Play.World("Dispenser"));
		EngineHost.Run(0.5f);
		Play.Drag("Cup", new Vector2(-3.5f, 1.6f));
		EngineHost.Run(1);
		Assert.InRange(Play.World("Cup").y, 0.9f, 1.3f);
		// Taps 0.7 units to either side of the jar's centre still reach the jar, so a cookie
		// exists for the wall drop.
		foreach (float x in new[] { -0.7f, 0.7f })
		{
			Play.Tap(CookieJar + new Vector2(x, 0));
			EngineHost.Run(1);
		}
		GameObject cookie = Play.Find("Cookie(Clone)");
		Play.Drag("Cookie(Clone)", new Vector2(3.5f, 1.6f));
		EngineHost.Run(1);
		Assert.InRange(cookie.transform.position.y, 0.6f, 1.3f);
	}
}

public class HoldTests
{
	[Fact]
	public void AnItemOverTheHandRaisesTheArmAndFurnitureDroppedThereIsHeld()
	{
		Play.MainGame();
		DragDrop boy = Play.Find("Boy").GetComponent<DragDrop>();
		SpriteRenderer arm = boy.Stand_FrontArm.GetComponent<SpriteRenderer>();
		// While Teddy is held over FrontHold the arm shows ArmFrontHold. Moving the pointer to
		// screen (640, 200), away from the hand, restores ArmFront within 0.2 s.
		Play.Hold("Teddy", Play.World("FrontHold"));
		Assert.Same(boy.ArmFrontHold, arm.sprite);
		EngineHost.Move(640, 200);
		EngineHost.Run(0.2f);
		Assert.Same(boy.ArmFront, arm.sprite);
		EngineHost.Release();

		// Released on the hand, Teddy is held: it is parented to FrontHold, isHoldF is set and the
		// arm stays raised.
		Play.Drag("Teddy", Play.World("FrontHold"));
		Assert.True(boy.isHoldF);
		Assert.Same(boy.ArmFrontHold, arm.sprite);
		Assert.Equal("FrontHold", Play.Find("Teddy").transform.parent.name);
	}

	[Fact]
	public void OtherItemsStayWhereDropped()
	{
		Play.MainGame();
		// Ball is not held by the hand: dropped on FrontHold it stays unparented at that x, and
		// isHoldF stays false.
		Play.Drag("Ball", Play.World("FrontHold"));
		EngineHost.Run(0.5f);
		Assert.False(Play.Find("Boy").GetComponent<DragDrop>().isHoldF);
		Assert.Null(Play.Find("Ball").transform.parent);
		Assert.Equal(Play.World("FrontHold").x, Play.World("Ball").x, 1);
	}

	[Fact]
	public void IsoHoldablesGoIntoTheIsoCharactersRaisedHand()
	{
		Play.MainGame();
		ISO_Character girl = Play.Find("Girl").GetComponent<ISO_Character>();
		// Held over BHP, the iso back arm is raised. Releasing there sets isHoldB and BackHandObj.
		Play.Hold("Bottle", Play.World("BHP"));
		Assert.Same(girl.ArmBackHold, girl.Stand_BackArm.GetComponent<SpriteRenderer>().sprite);
		EngineHost.Release();
		Assert.True(girl.isHoldB);
		Assert.Equal(Play.Find("Bottle"), girl.BackHandObj);
		Play.Drag("Bottle", new Vector2(4, -3));
		Assert.False(girl.isHoldB);
		Assert.Null(Play.Find("Bottle").transform.parent);
	}

	[Fact]
	public void AnItemGoneFromAHandZoneLeavesTheItemsHeldThereHeld()
	{
		Play.MainGame();
		DragDrop boy = Play.Find("Boy").GetComponent<DragDrop>();
		ISO_Character girl = Play.Find("Girl").GetComponent<ISO_Character>();
		// Book goes into the girl's back hand and Teddy into the boy's front hand. Both characters
		// are then moved, grabbed one unit above their pivots, so that they stand side by side.
		Play.Drag("Book", Play.World("BHP"));
		Play.Drag("Teddy", Play.World("FrontHold"));
		EngineHost.Run(0.2f);
		Play.Drag("Girl", new Vector2(1.9f, -2.4f), 1);
		Play.Drag("Boy", new Vector2(-0.3f, -2.4f), 1);
		Play.Tap(new Vector2(5.7f, -3.1f));
		EngineHost.Run(0.5f);
		// The cookie dropped at (0.8, -1.3) is gone after 0.2 s. Its leaving must not clear the
		// flags or raised-arm sprites of the items still held.
		Play.Drag("Cookie(Clone)", new Vector2(0.8f, -1.3f));
		EngineHost.Run(0.2f);
		Assert.Null(Play.Find("Cookie(Clone)"));
		Assert.True(boy.isHoldF);
		Assert.Same(boy.ArmFrontHold, boy.Stand_FrontArm.GetComponent<SpriteRenderer>().sprite);
		Assert.True(girl.isHoldB);
		Assert.Same(girl.ArmBackHold, girl.Stand_BackArm.GetComponent<SpriteRenderer>().sprite);
	}

	[Fact]
	public void ItemsDroppedOnTheWallFall()
	{
		Play.MainGame();
		// Each item is placed in a hand first and then dragged out to y 1.6, so leaving a hand
		// must also let it fall onto the range checked below.
		Play.Drag("Teddy", Play.World("FrontHold"));
		Play.Drag("Teddy", new Vector2(-1, 1.6f));
		Play.Drag("Book", Play.World("FHP"));
		Play.Drag("Book", new Vector2(0.5f, 1.6f));
		EngineHost.Run(1);
		Assert.InRange(Play.World("Teddy").y, 0.9f, 1.3f);
		Assert.InRange(Play.World("Book").y, 0.9f, 1.3f);
	}
}

public class DrinkTests
{
	[Fact]
	public void ADrinkHeldOnTheMouthIsDrunkEmpty()
	{
		Play.MainGame();
		// While Juice is held on Mouth it shows Drinkanim and hides Filled. After 2.5 s it is
		// Empty and the animation has stopped.
		Play.Hold("Juice", Play.World("Mouth"));
		Assert.True(Play.Child("Juice", "Drinkanim").activeSelf);
		Assert.False(Play.Child("Juice", "Filled").activeSelf);
		EngineHost.Run(2.5f);
		Assert.True(Play.Child("Juice", "Empty").activeSelf);
		Assert.False(Play.Child("Juice", "Drinkanim").activeSelf);
	}

	[Fact]
	public void PulledAwayOrLetGoEarlierTheDrinkIsFilledAgain()
	{
		Play.MainGame();
		Play.Hold("Juice", Play.World("Mouth"));
		// Moved away to screen (700, 200) before the drink finishes, the juice stays Filled even 3
		// s later.
		EngineHost.Move(700, 200);
		EngineHost.Run(3);
		Assert.True(Play.Child("Juice", "Filled").activeSelf);
		Assert.False(Play.Child("Juice", "Empty").activeSelf);
		EngineHost.Release();

		// Letting go on the mouth right away also leaves the drink Filled.
		Play.Hold("Juice", Play.World("Mouth"));
		EngineHost.Release();
		EngineHost.Run(3);
		Assert.True(Play.Child("Juice", "Filled").activeSelf);
		Assert.False(Play.Child("Juice", "Empty").activeSelf);
	}
}
