/*
 * Builds the game's HomeScreen and MainGame scenes in code and registers them with EngineHost,
 * along with the numbers of two physics layers. Small extension helpers create a GameObject, add
 * art, colliders or components to it and return it, so most objects are made in one chained
 * expression. MainGame fills the static camera, wall and floor fields first, because Movable
 * copies them into each drag script it adds. Spawned items, the rate-us panel and the parental
 * gate go through EngineHost.Prefab.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrivaRex;
using BrivaRex.UI.Parentalgate;
using BrivaRex.UI.RateUs;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Rendering;
using UnityEngine.UI;

/// <summary>
/// The game's two scenes, built in code from the game's own classes and wired as a scene wires
/// them, and the build settings that list them. Art is blank placeholder sprites with sizes in
/// world units; the camera shows 17.8 x 10 units, 72 pixels each, with (0, 0) at the screen's centre.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// These are set at the start of MainGame and replaced on each rebuild. Movable reads them, so
	/// any Movable call made before they are set would wire nulls.
	/// </summary>
	static GameObject cam;
	static GameObject[] walls, floors;

	public static void Register()
	{
		// These numbers must match the layers assigned below: the wall gets 8, and each Z_Space
		// box gets 9.
		EngineHost.layers["walls"] = 8;
		EngineHost.layers["zspace"] = 9;
		// Program loads "HomeScreen" by this name, so a rename must change both places.
		EngineHost.AddScene("HomeScreen", HomeScreen);
		EngineHost.AddScene("MainGame", MainGame);
	}

	static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0, string tag = "Untagged")
	{
		var go = new GameObject(name) { tag = tag };
		// The parent is set before localPosition, so x, y and z are relative to the parent;
		// objects without a parent get world coordinates.
		if (parent) go.transform.SetParent(parent.transform);
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	static GameObject Art(this GameObject go, float w, float h)
	{
		// The sprite carries its size in world units, and Movable reads it back through the
		// renderer's bounds, so Art must come before Movable.
		go.AddComponent<SpriteRenderer>().sprite = new Sprite(go.name, w, h);
		return go;
	}

	static GameObject Box(this GameObject go, float w, float h, bool trigger = false)
	{
		var box = go.AddComponent<BoxCollider2D>();
		box.size = new Vector2(w, h);
		box.isTrigger = trigger;
		return go;
	}

	/// <summary>
	/// The callback runs right after AddComponent, so fields are set on the new component before
	/// the chain continues.
	/// </summary>
	static GameObject With<T>(this GameObject go, Action<T> set = null) where T : Component, new()
	{
		T c = go.AddComponent<T>();
		if (set != null) set(c);
		return go;
	}

	static GameObject Hidden(this GameObject go)
	{
		go.SetActive(false);
		return go;
	}

	static GameObject Part(this GameObject go, string name)
	{
		// Part searches only direct children and returns the first whose name matches, or null.
		// Callers chain straight on the result, so a misspelt part name throws
		// NullReferenceException.
		for (int i = 0; i < go.transform.childCount; i++)
			if (go.transform.GetChild(i).gameObject.name == name) return go.transform.GetChild(i).gameObject;
		return null;
	}

	static GameObject Button(string name, GameObject parent, UnityAction onClick)
	{
		GameObject go = Obj(name, parent).With<Image>().With<Button>();
		// The listener is bound to the given method's instance, so the component it belongs to
		// must already exist when the button is built.
		go.GetComponent<Button>().onClick.AddListener(onClick);
		return go;
	}

	static GameObject Label(string name, GameObject parent, string text)
	{
		return Obj(name, parent).With<Text>(t => t.text = text);
	}

	static void HomeScreen()
	{
		GameObject canvas = Obj("Canvas").With<Canvas>().With<MoreAppsHandler>();
		GameObject loading = Obj("Loading", canvas).Hidden();
		// loading is assigned before the PlayButton below takes PlayGame's StartTheGame.
		canvas.With<PlayGame>(p => p.loading = loading);
		Button("PlayButton", canvas, canvas.GetComponent<PlayGame>().StartTheGame);
		Button("RateButton", canvas, canvas.GetComponent<MoreAppsHandler>().ShowRateUsDialog);

		// The panel is built inactive and registered as a prefab. LovingTheGame gets it at the end
		// of this method.
		GameObject panel = EngineHost.Prefab(Obj("LovingTheGamePanel").With<Canvas>().Hidden());
		GameObject dialog = Obj("Dialog", panel);
		var rate = panel.AddComponent<NewRateUsDialog>();
		// This makes five star buttons, Star1 to Star5 in that order, under the dialog; the list
		// keeps that order.
		rate.stars = Enumerable.Range(1, 5).Select(i => Obj("Star" + i, dialog).With<Image>().With<Button>().GetComponent<Button>()).ToList();
		GameObject ok = Button("OkButton", dialog, rate.RateNow);
		Label("OkText", ok, "");
		Label("LaterText", Button("LaterButton", dialog, rate.Later), "");
		rate.rateUsDialog = dialog.transform;
		rate.okButtonTransform = ok.transform;
		rate.selectedStarImage = new Sprite("StarSelected", 1, 1);
		rate.unSelectedStarImage = new Sprite("StarUnselected", 1, 1);

		GameObject gate = EngineHost.Prefab(Obj("ParentalGate").With<Canvas>());
		var parentalGate = gate.AddComponent<ParentalGate>();
		Label("Question", gate, "").With<QuestionText>();
		Label("Answer", gate, "").With<AnswerText>();
		parentalGate.message = Label("Message", gate, "").GetComponent<Text>();
		// Ten digit buttons named "0" to "9"; each one's click calls the PGButton on the same
		// object.
		for (int i = 0; i <= 9; i++)
		{
			GameObject digit = Obj(i.ToString(), gate).With<Image>().With<Button>().With<PGButton>();
			digit.GetComponent<Button>().onClick.AddListener(digit.GetComponent<PGButton>().Pressed);
		}
		Button("Exit", gate, parentalGate.Exit);

		// LovingTheGame must share this object with PluginManager, whose Start and Update fetch it
		// with GetComponent.
		Obj("PluginManager").With<PluginManager>(p => p.parentalGatePrefab = gate).With<LovingTheGame>(l => l.LovingTheGamePanel = panel);
	}

	static void MainGame()
	{
		// The camera sits at z -83, is tagged MainCamera and starts inactive; GlobalObjects,
		// DragDrop and GameManager get it below.
		cam = Obj("Main Camera", null, 0, 0, -83, "MainCamera").With<Camera>().With<CamManager>().Hidden();
		// The wall is 18 x 4 centred at y 3, so it covers y 1 to 5. The floor below is 18 x 6
		// centred at y -2, covering y -5 to 1, and its box is a trigger.
		GameObject wall = Obj("Wall", null, 0, 3, 50, "wall").Art(18, 4).Box(18, 4);
		wall.layer = 8;
		walls = new[] { wall };
		floors = new[] { Obj("Floor", null, 0, -2, 50).Art(18, 6).Box(18, 6, true) };
		// The points outline a U-shaped band. Its inner edge runs at x ±8.5 and y -5.5, just
		// inside the 17.8 x 10 view, and its outer edge at x ±20 and y -15, leaving the top open.
		GameObject outside = Obj("OutsideBoundary", null, 0, 0, 50).With<PolygonCollider2D>(p => p.points = new[]
		{
			new Vector2(-8.5f, 15), new Vector2(-8.5f, -5.5f), new Vector2(8.5f, -5.5f), new Vector2(8.5f, 15),
			new Vector2(20, 15), new Vector2(20, -15), new Vector2(-20, -15), new Vector2(-20, 15)
		});
		Obj("GlobalObjects").With<GlobalObjects>(g =>
		{
			g.OutsideBoundary = outside;
			g.walls = walls;
			g.floors = floors;
			g.maincam = cam;
			g.eatinganim = Obj("EatingAnim").Art(1, 1).Hidden();
		});
		Obj("RewardedAds").With<GoogleMobileAdsDemoScript>();

		// Furniture: a seat facing left, one facing right, a bed.
		Seat("Stool", -2.8f, -1.6f, 1.2f, "SittingPlace", "Left").With<ZOrder>();
		// The couch holds a ZSet child with its own trigger box and SetOrder.
		Obj("ZSet", Seat("Couch", -1, -1.6f, 1.6f, "SittingPlace", "Right")).Box(1.6f, 0.8f, true).With<SetOrder>();
		// The bed gets ISO_ZOrder, and a 2 x 0.6 Symbol 4 child 0.3 above its centre.
		Obj("Symbol 4", Seat("Bed", -5, -1.6f, 2, "SleepingPlace", "Left").With<ISO_ZOrder>(), 0, 0.3f).Art(2, 0.6f);

		// The DragDrop character, with the clothes it wears and the Null pieces.
		GameObject headNull = Movable<DragDropClothes>(Clothes("NullHat", -5.9f, -2.5f, "NullHead"));
		GameObject eyeNull = Movable<DragDropClothes>(Clothes("EyeNull", 0, 0, "NullEye")).Hidden();
		GameObject maskNull = Movable<DragDropClothes>(Clothes("MaskNull", 0, 0, "NullMask")).Hidden();
		GameObject boy = Character("Boy", -3, -1, "FrontHold", "BackHold", "Top", "Pant", "FrontArm", "BackArm");
		// Index 0 is Stand, 1 is Sit and 2 is Sleep, as DragDrop is wired below.
		GameObject[] pose = { boy.Part("Stand"), boy.Part("Sit"), boy.Part("Sleep") };
		GameObject cap = Movable<DragDropClothes>(Clothes("Cap", 0, 0, "HeadStand", "HeadSleep")).Hidden();
		for (int p = 0; p < 3; p++)
		{
			// p < 2 gives the cap's HeadStand art to Stand and Sit and HeadSleep to Sleep. The HG
			// colliders that Character disabled are turned on because a cap is worn.
			pose[p].Part("HG").GetComponent<SpriteRenderer>().sprite = cap.Part(p < 2 ? "HeadStand" : "HeadSleep").GetComponent<SpriteRenderer>().sprite;
			pose[p].Part("HG").GetComponent<BoxCollider2D>().enabled = true;
			// All three slots in all three poses get RemoveHeadGear, nine in all, each pointing at
			// the same Null pieces.
			foreach (string slot in new[] { "HG", "MG", "EG" })
				pose[p].Part(slot).With<RemoveHeadGear>(r => { r.HeadNull = headNull; r.EyeNull = eyeNull; r.MaskNull = maskNull; });
		}
		// The mouth is a 0.5 x 0.3 trigger tagged moutheat, 1.5 above the feet, with a hidden
		// EatAnim child.
		Obj("EatAnim", Obj("Mouth", boy, 0, 1.5f, 0, "moutheat").Box(0.5f, 0.3f, true).With<DrinkingAction>()).Art(0.5f, 0.3f).Hidden();
		GameObject marker = Obj("Marker", boy, 0, 2.3f).Art(0.3f, 0.3f);
		// Only Stand and Sit get hold zones, because Character creates none for Sleep; that is why
		// there is no Sleep_FHold or Sleep_BHold.
		boy.With<ZOrder>().With<DragDrop>(d =>
		{
			d.Stand = pose[0]; d.Sit = pose[1]; d.Sleep = pose[2];
			d.Stand_Top = pose[0].Part("Top"); d.Sit_Top = pose[1].Part("Top"); d.Sleep_Top = pose[2].Part("Top");
			d.Stand_Pant = pose[0].Part("Pant"); d.Sit_Pant = pose[1].Part("Pant"); d.Sleep_Pant = pose[2].Part("Pant");
			d.Stand_FrontArm = pose[0].Part("FrontArm"); d.Sit_FrontArm = pose[1].Part("FrontArm"); d.Sleep_FrontArm = pose[2].Part("FrontArm");
			d.Stand_BackArm = pose[0].Part("BackArm"); d.Sit_BackArm = pose[1].Part("BackArm"); d.Sleep_BackArm = pose[2].Part("BackArm");
			d.Stand_HeadG = pose[0].Part("HG"); d.Sit_HeadG = pose[1].Part("HG"); d.Sleep_HeadG = pose[2].Part("HG");
			d.Stand_MaskG = pose[0].Part("MG"); d.Sit_MaskG = pose[1].Part("MG"); d.Sleep_MaskG = pose[2].Part("MG");
			d.Stand_EyesG = pose[0].Part("EG"); d.Sit_EyesG = pose[1].Part("EG"); d.Sleep_EyesG = pose[2].Part("EG");
			d.Stand_FHold = pose[0].Part("FrontHold"); d.Sit_FHold = pose[1].Part("FrontHold");
			d.Stand_BHold = pose[0].Part("BackHold"); d.Sit_BHold = pose[1].Part("BackHold");
			d.ArmFront = new Sprite("ArmFront", 0.2f, 0.8f); d.ArmBack = new Sprite("ArmBack", 0.2f, 0.8f);
			d.ArmFrontHold = new Sprite("ArmFrontHold", 0.8f, 0.2f); d.ArmBackHold = new Sprite("ArmBackHold", 0.8f, 0.2f);
			// The worn shirt and jeans exist as hidden movable clothes, so they can be swapped
			// like the pieces lying in the room.
			d.currshirt = Movable<DragDropClothes>(Clothes("BlueShirt", 0, 0, "Top", "TopSleep")).Hidden();
			d.currpant = Movable<DragDropClothes>(Clothes("Jeans", 0, 0, "PStand", "PSit", "PSleep")).Hidden();
			d.currheadg = cap;
			d.curreyeg = eyeNull; d.currmaskg = maskNull;
			d.walls = walls; d.floors = floors; d.maincam = cam; d.marker = marker;
			d.charpickup = new AudioClip("PickUp"); d.chardropdown = new AudioClip("DropDown"); d.clothchange = new AudioClip("ClothChange");
		});
		// Each of the four hand zones gets HoldReadyOnEnter with the Stand and Sit arms.
		HandZones(pose, "FrontHold", "BackHold", "FrontArm", "BackArm", (z, arms) => z.With<HoldReadyOnEnter>(h =>
			{ h.FrontArmStand = arms[0]; h.FrontArmSit = arms[1]; h.BackArmStand = arms[2]; h.BackArmSit = arms[3]; h.Char = boy; }));

		// The ISO character: parts found by child name, worn clothes as tagged children.
		GameObject girl = Character("Girl", 3, -1, "FHP", "BHP", "H", "T", "P", "S", "FA", "BA");
		Obj("Detector", girl);
		// The Z_Space box is on layer 9 and starts hidden.
		Obj("Z_Space", girl, 0, 0.2f).Box(1, 0.4f).Hidden().layer = 9;
		Obj("FHH", girl).Art(0.8f, 0.2f).Hidden();
		Obj("BHH", girl).Art(0.8f, 0.2f).Hidden();
		Obj("EatAnim", Obj("Mouth", girl, 0, 1.5f, 0, "moutheat").Box(0.5f, 0.3f, true)).Art(0.5f, 0.3f).Hidden();
		// Each triple is a piece's name, its tag and its one art child. The pieces are built at
		// (3, -1), the girl's own position, and then parented to her, so they sit at her feet.
		foreach (var worn in new[] { new[] { "Dress", "shirts", "Top" }, new[] { "Skirt", "pants", "PStand" }, new[] { "Bow", "headg", "HeadStand" } })
		{
			// ISO_Clothes triggers Movable's ISO branch only for food and holdables, so these
			// pieces get a ZOrder but no Detector or Z_Space.
			GameObject piece = Movable<ISO_Clothes>(Clothes(worn[0], 3, -1, worn[2])).Hidden();
			piece.tag = worn[1];
			piece.transform.SetParent(girl.transform);
		}
		girl.With<SetTheOrder>().With<ISO_Character>(c =>
			{ c.charpickup = new AudioClip("PickUp"); c.chardropdown = new AudioClip("DropDown"); c.clothchange = new AudioClip("ClothChange"); });
		// This is the same Stand, Sit and Sleep order as the boy's, for HandZones.
		GameObject[] girlPose = { girl.Part("Stand"), girl.Part("Sit"), girl.Part("Sleep") };
		HandZones(girlPose, "FHP", "BHP", "FA", "BA", (z, arms) => z.With<ISO_HoldReady>(h =>
			{ h.FrontArmStand = arms[0]; h.FrontArmSit = arms[1]; h.BackArmStand = arms[2]; h.BackArmSit = arms[3]; h.Char = girl; }));

		// Clothes to put on.
		Movable<DragDropClothes>(Clothes("RedShirt", -7.5f, -2.5f, "Top", "TopSleep", "FrontArm", "BackArm"));
		Movable<DragDropClothes>(Clothes("Glasses", -6.7f, -2.5f, "EyeStand", "EyeSleep"));
		Movable<ISO_Clothes>(Clothes("Crown", -5.1f, -2.5f, "HeadStand", "HeadSleep"));

		// Food: a spawner of each kind, the bin, the dispenser, and items to hold.
		Spawner("FruitPlate", 3.5f, -3.4f, global::Spawner.Orientation.PopOut, Movable<DragDropFood>(Obj("Apple", null, 0, 0, 0, "Food").Art(0.5f, 0.5f)));
		Spawner("CookieJar", 5.7f, -3.4f, global::Spawner.Orientation.FallDownRandom, Movable<DragDropFood>(Obj("Cookie", null, 0, 0, 0, "Food").Art(0.5f, 0.5f)));
		Spawner("SoupPot", 7.7f, -3.4f, global::Spawner.Orientation.FallDownStraight, Movable<ISO_Food>(Obj("Soup", null, 0, 0, 0, "Food").Art(0.5f, 0.5f)));
		// The dustbin is tagged dustbin and has a hidden TrashAnim child of the same size.
		Obj("TrashAnim", Obj("Dustbin", null, 0.8f, -1.6f, 0, "dustbin").Art(0.8f, 1).Box(0.8f, 1).With<TrashTime>()).Art(0.8f, 1).Hidden();
		GameObject dispenser = Obj("Dispenser", null, 2, -1.6f, 0, "dispenser").Art(0.8f, 1.2f).Box(0.8f, 1.2f);
		// PlaceInside is 0.3 below the dispenser's centre.
		dispenser.With<DispenseFluid>(d => d.PlaceInside = Obj("PlaceInside", dispenser, 0, -0.3f));
		// The cup shows Empty and keeps Filled hidden; it can be neither eaten nor binned.
		GameObject cup = Movable<DragDropFood>(States(Obj("Cup", null, -1.6f, -2.5f, 0, "Food").Art(0.5f, 0.5f), "Empty", "Filled"));
		cup.GetComponent<DragDropFood>().canEat = false;
		cup.GetComponent<DragDropFood>().trashtime = false;
		// Juice starts on its Filled state, with Drinkanim and Empty hidden.
		GameObject juice = Movable<DragDropFood>(States(Obj("Juice", null, -0.9f, -2.5f, 0, "drinking").Art(0.5f, 0.5f), "Filled", "Drinkanim", "Empty"));
		juice.GetComponent<DragDropFood>().canEat = false;
		juice.GetComponent<DragDropFood>().trashtime = false;
		Movable<DragDropItemsNonHold>(Obj("Teddy", null, -0.2f, -2.5f, 0, "furniture").Art(0.5f, 0.5f));
		Movable<DragDropItemsNonHold>(Obj("Ball", null, 0.5f, -2.5f).Art(0.5f, 0.5f));
		Movable<ISO_Holdables>(Obj("Bottle", null, 1.2f, -2.5f, 0, "drinking").Art(0.5f, 0.5f));
		Movable<ISO_Holdables>(Obj("Book", null, 1.9f, -2.5f, 0, "furniture").Art(0.5f, 0.5f));

		// Things to tap.
		GameObject glow = Obj("Glow", null, -6.5f, 3.3f).Art(1, 0.5f).Hidden();
		// The lamp starts on LampOff, and its placedObj, Glow, starts hidden.
		States(Obj("Lamp", null, -6.5f, 2.5f).Box(0.6f, 0.8f).With<BasicInteractions>(b => b.placedObj = glow), "LampOff", "LampOn");
		Obj("Slot", Obj("Shelf", null, -5, 2.5f).Art(1, 0.4f).Box(1, 0.4f).With<BasicInteractions>(), 0, 0.3f).With<ISO_PlaceInMe>();
		Switch("Curtain", -3.5f, ISO_StateSwitch.AnimType.DisableEnableSwitch, "Open", "Closed");
		GameObject picture = Switch("Picture", -2, ISO_StateSwitch.AnimType.SortingSwitch, "Front", "Back");
		// Switch hid Back, and the code shows it again. With SortingGroups of order 1 and the
		// default, both faces draw, Front above Back.
		picture.Part("Front").With<SortingGroup>(g => g.sortingOrder = 1);
		picture.Part("Back").SetActive(true);
		picture.Part("Back").With<SortingGroup>();
		// Each "Name:seconds" gives that state an animation clip of that length. For OnOffSwitch,
		// Switch shows index 1, so the TV starts on Off.
		Switch("TV", -0.5f, ISO_StateSwitch.AnimType.OnOffSwitch, "TurningOff:0.5", "Off:1", "TurningOn:0.8", "On:1");
		Switch("Toy", 1, ISO_StateSwitch.AnimType.TapReturnSwitch, "Idle:1", "Squeak:0.6");
		Obj("Radio", null, 2.5f, 2.5f).Art(0.6f, 0.5f).Box(0.6f, 0.5f).With<AudioSource>(a => a.clip = new AudioClip("Song")).With<SoundManager>();
		// The clock's Animator starts disabled; DelayM sits beside it.
		Obj("Clock", null, 4, 3).Art(0.5f, 0.5f).With<Animator>(a => a.enabled = false).With<DelayM>();

		// The friend that a rewarded video unlocks, its lock marker, the game's manager and UI.
		GameObject puppy = Obj("Puppy", null, 6, 0).Art(0.8f, 0.6f).Box(0.8f, 0.6f).Hidden();
		// The lock marker sits 0.6 above the hidden puppy at (6, 0).
		Obj("UnlockMarkers").With<CheckUnlock>(c => c.markers = new[] { Obj("LockMarker", null, 6, 0.6f).Art(0.3f, 0.3f) });
		GameObject canvas = Obj("Canvas").With<Canvas>().With<MoreAppsHandler>();
		GameObject loading = Obj("Loading", canvas).Hidden();
		canvas.With<PlayGame>(p => p.loading = loading);
		Button("HomeButton", canvas, canvas.GetComponent<PlayGame>().BackToHome);
		var gm = Obj("GameManager").AddComponent<GameManager>();
		gm.maincam = cam;
		// The checkpoint list starts empty.
		gm.checkpoint = new List<float>();
		gm.newChars = new[] { puppy };
		// The unlock button opens the popup. The popup's Watch and Close buttons call StartAd and
		// HidePopup.
		gm.unlockButton = Button("UnlockButton", canvas, gm.ShowPopup).Hidden();
		gm.Popup = Obj("Popup", canvas).Hidden();
		Button("WatchButton", gm.Popup, gm.StartAd);
		Button("CloseButton", gm.Popup, gm.HidePopup);
		gm.FinishUnlock = Obj("FinishUnlock", canvas).Hidden();
		gm.loader = Obj("Loader", canvas).Hidden();
	}

	/// <summary>A seat or bed: its marker children say what it is and where the character goes.</summary>
	static GameObject Seat(string name, float x, float y, float width, string type, string direction)
	{
		GameObject seat = Obj(name, null, x, y).Art(width, 0.8f).Box(width, 0.8f);
		// These are three empty marker children: the seat's type, the direction it faces and its
		// own name.
		foreach (string marker in new[] { type, direction, name }) Obj(marker, seat);
		// Position and the hidden Occupied mark both sit 0.6 above the seat's centre.
		Obj("Position", seat, 0, 0.6f);
		Obj("Occupied", seat, 0, 0.6f).Art(0.3f, 0.3f).Hidden();
		return seat;
	}

	/// <summary>A character, its pivot at its feet, with its Stand, Sit and Sleep poses; each holds the named parts and
	/// headgear, glasses and mask slots; Stand and Sit hold the two hand zones, in front of the body.</summary>
	static GameObject Character(string name, float x, float y, string front, string back, params string[] parts)
	{
		GameObject c = Obj(name, null, x, y, 0, "character").Art(1, 2).Box(1, 2).With<AudioSource>();
		// The 1 x 2 box is offset by (0, 1), so it spans from the feet at y to y + 2.
		c.GetComponent<BoxCollider2D>().offset = new Vector2(0, 1);
		foreach (string poseName in new[] { "Stand", "Sit", "Sleep" })
		{
			GameObject pose = Obj(poseName, c);
			// Parts sit 1 unit up, at the body's middle.
			foreach (string part in parts) Obj(part, pose, 0, 1).Art(0.8f, 0.8f);
			foreach (string slot in new[] { "HG", "MG", "EG" })
			{
				// Headgear, mask and glasses slots sit 1.8 up and 0.1 nearer the camera; their
				// colliders start off until something is worn.
				Obj(slot, pose, 0, 1.8f, -0.1f).With<SpriteRenderer>().Box(0.8f, 0.3f);
				pose.Part(slot).GetComponent<BoxCollider2D>().enabled = false;
			}
			// The hold zones are added before Sit is hidden, so Stand is the only pose visible at
			// the start.
			if (poseName == "Sleep") pose.Hidden();
			else
			{
				// The front zone is at +0.7 and the back zone at -0.7, 0.9 up, at z -1 in front of
				// the body, as triggers tagged fronthold and backhold.
				Obj(front, pose, 0.7f, 0.9f, -1, "fronthold").Box(0.6f, 0.6f, true);
				Obj(back, pose, -0.7f, 0.9f, -1, "backhold").Box(0.6f, 0.6f, true);
				if (poseName == "Sit") pose.Hidden();
			}
		}
		return c;
	}

	static void HandZones(GameObject[] pose, string front, string back, string frontArm, string backArm, Action<GameObject, GameObject[]> add)
	{
		// The arms come in the order front Stand, front Sit, back Stand, back Sit, as the callers'
		// lambdas index them.
		GameObject[] arms = { pose[0].Part(frontArm), pose[1].Part(frontArm), pose[0].Part(backArm), pose[1].Part(backArm) };
		for (int p = 0; p < 2; p++)
		{
			// Four zones, front and back for Stand and Sit, all share one arms array.
			add(pose[p].Part(front), arms);
			add(pose[p].Part(back), arms);
		}
	}

	static GameObject Clothes(string name, float x, float y, params string[] pieces)
	{
		GameObject cloth = Obj(name, null, x, y).Art(0.6f, 0.6f);
		foreach (string piece in pieces) Obj(piece, cloth).Art(0.6f, 0.6f);
		return cloth;
	}

	/// <summary>State children: the first shows, the others wait hidden.</summary>
	static GameObject States(GameObject go, params string[] states)
	{
		// For example, ("Empty", "Filled") leaves Empty shown and Filled hidden.
		for (int i = 0; i < states.Length; i++)
			if (i == 0) Obj(states[i], go).Art(0.5f, 0.5f);
			else Obj(states[i], go).Art(0.5f, 0.5f).Hidden();
		return go;
	}

	/// <summary>Adds what an item that can be picked up and dropped needs, and its drag script.</summary>
	static GameObject Movable<T>(GameObject go) where T : Component, new()
	{
		// The box takes the sprite's size, so the object needs Art first; the 0.5 x 0.5 Apple gets
		// a 0.5 x 0.5 box.
		Vector3 size = go.GetComponent<SpriteRenderer>().bounds.size;
		go.Box(size.x, size.y).With<AudioSource>();
		// ISO_Holdables is the only script that skips ZOrder. ISO_Food and ISO_Holdables get a
		// Detector, a hidden layer-9 Z_Space and SetTheOrder instead.
		if (typeof(T) != typeof(ISO_Holdables)) go.With<ZOrder>();
		if (typeof(T) == typeof(ISO_Food) || typeof(T) == typeof(ISO_Holdables))
		{
			Obj("Detector", go);
			Obj("Z_Space", go).Box(size.x, size.y).Hidden().layer = 9;
			go.With<SetTheOrder>();
		}
		T script = go.AddComponent<T>();
		// Each movable gets its own PlaceDown clip.
		AudioClip placedown = new AudioClip("PlaceDown");
		if (script is DragDropClothes clothes) { clothes.walls = walls; clothes.floors = floors; clothes.maincam = cam; clothes.placedown = placedown; }
		if (script is ISO_Clothes isoClothes) { isoClothes.walls = walls; isoClothes.floors = floors; isoClothes.maincam = cam; isoClothes.placedown = placedown; }
		if (script is DragDropFood food) { food.walls = walls; food.floors = floors; food.maincam = cam; food.placedown = placedown; }
		// The two ISO item scripts are given only the clip; the other four scripts also get walls,
		// floors and the camera.
		if (script is ISO_Food isoFood) isoFood.placedown = placedown;
		if (script is DragDropItemsNonHold item) { item.walls = walls; item.floors = floors; item.maincam = cam; item.placedown = placedown; }
		if (script is ISO_Holdables holdable) holdable.placedown = placedown;
		return go;
	}

	/// <summary>A plate that spawns copies of the item prefab when tapped.</summary>
	static void Spawner(string name, float x, float y, Spawner.Orientation orientation, GameObject item)
	{
		GameObject plate = Obj(name, null, x, y).Art(2, 0.8f).Box(2, 0.8f);
		// The item becomes a prefab whose WhoAmI points back at this plate.
		EngineHost.Prefab(item).With<WhoAmI>(w => w.SpawnParent = plate);
		plate.With<Spawner>(s =>
		{
			s.items = new[] { item };
			s.emptyPlate = Obj("EmptyPlate", plate).Art(2, 0.8f).Hidden();
			// Each spawner has a limit of 3, and its empty-plate art starts hidden.
			s.limit = 3;
			s.orientation = orientation;
		});
	}

	/// <summary>An ISO_StateSwitch with its State children; "Name:1.5" gives a state an animation clip of that length.</summary>
	static GameObject Switch(string name, float x, ISO_StateSwitch.AnimType type, params string[] states)
	{
		GameObject go = Obj(name, null, x, 2.5f).Box(0.8f, 0.8f);
		for (int i = 0; i < states.Length; i++)
		{
			// "TurningOff:0.5" splits into ["TurningOff", "0.5"], which gives a 0.5-second clip. A
			// name with no colon gets no Animator.
			string[] spec = states[i].Split(':');
			GameObject state = Obj(spec[0], go, 0, 0, 0, "State").Art(0.8f, 0.8f);
			if (spec.Length > 1)
			{
				var controller = new RuntimeAnimatorController { animationClips = new[] { new AnimationClip(spec[0], float.Parse(spec[1], System.Globalization.CultureInfo.InvariantCulture)) } };
				Obj("Anim", state).With<Animator>(a => a.runtimeAnimatorController = controller);
			}
			// Only one state starts visible: index 1 for OnOffSwitch and index 0 for every other
			// type.
			if (i != (type == ISO_StateSwitch.AnimType.OnOffSwitch ? 1 : 0)) state.Hidden();
		}
		return go.With<ISO_StateSwitch>(s => s.Animation_Type = type);
	}
}
