/*
 * Runs a draggable, dressable character built from three pose rigs (stand, sit, sleep), whose
 * parts are found once in Start by child name or tag. A pointer down claims the character for one
 * pointer id, shows the standing pose and records a drag offset. While the character is held,
 * Update eases it toward the pointer and undoes any step that lands inside the OutsideBoundary
 * polygon. Pointer up casts a short downward ray to find a free seat or bed and snap into its
 * pose, or starts a fall on a wall-tagged hit that a floor trigger ends. WearClothes copies a
 * garment's child sprites onto all three rigs and drops the item worn before.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Implements the EventSystem pointer interfaces, so OnPointerDown, OnDrag and OnPointerUp receive
/// the pointer id used to track a single drag.
/// </summary>
public class ISO_Character : MonoBehaviour, IPointerUpHandler, IPointerDownHandler, IDragHandler
{

	[HideInInspector] public GameObject GlobalObjects;

	/// <summary>
	/// True from an accepted pointer down until the matching pointer up; Update only drags the
	/// character while it is set.
	/// </summary>
	public bool isClicked = false;
	/// <summary>
	/// Set false on pickup and true once a drop claims a place, so one drop takes at most one seat
	/// or bed even when the ray hits several.
	/// </summary>
	private bool gotinteractor = true;
	private string draglayer = "dragged";
	/// <summary>
	/// Set when a drop hits a wall-tagged collider. Update then moves the character down each frame
	/// until OnTriggerEnter2D meets a floors entry or a new pickup clears it.
	/// </summary>
	private bool isFall = false;
	private bool isFallCloth = false;
	/// <summary>
	/// -999 means no pointer holds the character. Pointer down is accepted only then, and OnDrag
	/// and OnPointerUp ignore every other pointer id, so a second finger cannot take over a drag.
	/// </summary>
	private int pointID = -999;

	/// <summary>
	/// dragPos is the owning pointer's latest screen position, written by OnPointerDown and OnDrag
	/// and read by Update.
	/// </summary>
	[HideInInspector] public Vector3 screenPoint, dragPos;
	/// <summary>
	/// World-space gap between the character and the pointer at press time, added back each frame
	/// so the character keeps its grip point instead of jumping its pivot under the finger.
	/// </summary>
	[HideInInspector] public Vector3 offset;
	/// <summary>
	/// Position before this frame's drag step, restored when the step ends inside OutsideBoundary.
	/// </summary>
	[HideInInspector] public Vector3 previouspos;

	/// <summary>
	/// Filled by GetStandObjects from the Stand children; FHoldPos and BHoldPos are the anchors
	/// that held objects are parented to.
	/// </summary>
	[HideInInspector] public GameObject Stand;
	[HideInInspector] public GameObject Stand_Head;
	[HideInInspector] public GameObject Stand_HeadG;
	[HideInInspector] public GameObject Stand_MaskG;
	[HideInInspector] public GameObject Stand_EyesG;
	[HideInInspector] public GameObject Stand_FrontArm;
	[HideInInspector] public GameObject Stand_BackArm;
	[HideInInspector] public GameObject Stand_Top;
	[HideInInspector] public GameObject Stand_Pant;
	[HideInInspector] public GameObject Stand_Shoes;
	[HideInInspector] public GameObject Stand_FHoldPos;
	[HideInInspector] public GameObject Stand_BHoldPos;

	/// <summary>
	/// Mirrors the stand set, filled by GetSitObjects.
	/// </summary>
	[HideInInspector] public GameObject Sit;
	[HideInInspector] public GameObject Sit_Head;
	[HideInInspector] public GameObject Sit_HeadG;
	[HideInInspector] public GameObject Sit_MaskG;
	[HideInInspector] public GameObject Sit_EyesG;
	[HideInInspector] public GameObject Sit_FrontArm;
	[HideInInspector] public GameObject Sit_BackArm;
	[HideInInspector] public GameObject Sit_Top;
	[HideInInspector] public GameObject Sit_Pant;
	[HideInInspector] public GameObject Sit_Shoes;
	[HideInInspector] public GameObject Sit_FHoldPos;
	[HideInInspector] public GameObject Sit_BHoldPos;

	/// <summary>
	/// The sleep rig has no hold anchors, so held objects are only moved for standing and sitting.
	/// </summary>
	[HideInInspector] public GameObject Sleep;
	[HideInInspector] public GameObject Sleep_Head;
	[HideInInspector] public GameObject Sleep_HeadG;
	[HideInInspector] public GameObject Sleep_MaskG;
	[HideInInspector] public GameObject Sleep_EyesG;
	[HideInInspector] public GameObject Sleep_FrontArm;
	[HideInInspector] public GameObject Sleep_BackArm;
	[HideInInspector] public GameObject Sleep_Top;
	[HideInInspector] public GameObject Sleep_Pant;
	[HideInInspector] public GameObject Sleep_Shoes;

	/// <summary>
	/// Normal and hold arm sprites; WearClothes refreshes both variants but draws only the one
	/// matching isHoldF or isHoldB.
	/// </summary>
	[HideInInspector] public Sprite ArmFrontHold, ArmBackHold, ArmFront, ArmBack;

	/// <summary>
	/// Garment objects worn now, first found by tag in GetWornCloth; WearClothes reactivates the
	/// old one, drops it at the feet and stores the new garment here.
	/// </summary>
	[HideInInspector] public GameObject currshirt;
	[HideInInspector] public GameObject currpant;
	[HideInInspector] public GameObject currheadg;
	[HideInInspector] public GameObject curreyeg;
	[HideInInspector] public GameObject currmaskg;

	/// <summary>
	/// When isHoldF is set, this object is moved onto and parented to the active pose's front hold
	/// anchor on pickup and when sitting.
	/// </summary>
	[HideInInspector] public GameObject FrontHandObj;
	/// <summary>
	/// Flat list of key/value pairs for the drop event; each drop resets it to Character_Name and
	/// the object name, and GetCategories appends a Type pair per furniture marker found.
	/// </summary>
	List<string> flurrys;
	[HideInInspector] public GameObject BackHandObj;
	[HideInInspector] public bool isHoldF = false;
	[HideInInspector] public bool isHoldB = false;
	[HideInInspector] public bool isHoldReady = false;

	/// <summary>
	/// Depth the character is held at while dragged; Update reads it after sto.SetZValueBasedOnY
	/// runs.
	/// </summary>
	public float ZValue;
	private SetTheOrder sto;
	/// <summary>
	/// When true, Update skips sto.SetZValueBasedOnY during a drag and keeps the current ZValue.
	/// </summary>
	public bool istouchingset = false;

	/// <summary>
	/// Set by GetCategories from marker children of a hit collider and cleared by ClearCategories
	/// on pointer down.
	/// </summary>
	private string Cat_Direction, Cat_Type;
	/// <summary>
	/// detector is off and zspace on while the character is held, swapped back on drop.
	/// currchairbed is the Occupied marker of the place in use, hidden by faceBR to free that
	/// place.
	/// </summary>
	[HideInInspector] public GameObject detector, zspace, currchairbed;
	[HideInInspector] public GameObject Cat_Occupied;
	[HideInInspector] private GameObject Cat_Position;

	/// <summary>
	/// Taken from GlobalObjects; floors are the colliders that end a fall in OnTriggerEnter2D.
	/// </summary>
	[HideInInspector] public GameObject[] walls;
	[HideInInspector] public GameObject[] floors;
	List<Collider2D> cols;
	public Touch touch;

	[HideInInspector] public GameObject currchar;
	private Vector3 currcharpos;
	[HideInInspector] public GameObject OutsideBoundary;

	/// <summary>
	/// Set by SetOnChar; the next pickup uses it to restore currchar through SetOffChar.
	/// </summary>
	bool sleeping = false;

	[HideInInspector] public GameObject maincam;
	private string origlayer;

	[HideInInspector] public AudioClip charpickup, chardropdown, clothchange;

	/// <summary>
	/// Scans direct children by exact name; names not listed are ignored and a repeated name keeps
	/// the last match. Stand, Sit and Sleep must exist, since the pose scans and pose switches
	/// dereference them.
	/// </summary>
	public void GetStates()
	{
		for (int i = 0; i < transform.childCount; ++i)
		{
			GameObject child = transform.GetChild(i).gameObject;

			switch (child.name)
			{
				case "Stand":
					Stand = child;
					break;

				case "Sit":
					Sit = child;
					break;

				case "Sleep":
					Sleep = child;
					break;

				case "Detector":
					detector = child;
					break;

				case "Z_Space":
					zspace = child;
					break;
			}
		}
	}

	/// <summary>
	/// Takes only the sprites of the FHH and BHH children as the hold arm images; the objects
	/// themselves are not stored.
	/// </summary>
	public void GetArmStates()
	{
		for (int i = 0; i < transform.childCount; ++i)
		{
			GameObject child = transform.GetChild(i).gameObject;

			switch (child.name)
			{
				case "FHH":
					ArmFrontHold = child.GetComponent<SpriteRenderer>().sprite;
					break;

				case "BHH":
					ArmBackHold = child.GetComponent<SpriteRenderer>().sprite;
					break;
			}
		}
	}

	/// <summary>
	/// Must run after GetStates because it reads Stand's children. FA and BA also seed ArmFront and
	/// ArmBack from the standing arms.
	/// </summary>
	public void GetStandObjects()
	{
		for (int i = 0; i < Stand.transform.childCount; ++i)
		{
			GameObject child = Stand.transform.GetChild(i).gameObject;

			switch (child.name)
			{
				case "H":
					Stand_Head = child;
					break;

				case "HG":
					Stand_HeadG = child;
					break;

				case "MG":
					Stand_MaskG = child;
					break;

				case "EG":
					Stand_EyesG = child;
					break;

				case "FA":
					Stand_FrontArm = child;
					ArmFront = child.GetComponent<SpriteRenderer>().sprite;
					break;

				case "BA":
					Stand_BackArm = child;
					ArmBack = child.GetComponent<SpriteRenderer>().sprite;
					break;

				case "T":
					Stand_Top = child;
					break;

				case "P":
					Stand_Pant = child;
					break;

				case "S":
					Stand_Shoes = child;
					break;

				case "FHP":
					Stand_FHoldPos = child;
					break;

				case "BHP":
					Stand_BHoldPos = child;
					break;
			}
		}
	}

	/// <summary>
	/// Also writes ArmFront and ArmBack; Start calls it after GetStandObjects, so the sit rig's arm
	/// sprites are the ones kept.
	/// </summary>
	public void GetSitObjects()
	{
		for (int i = 0; i < Sit.transform.childCount; ++i)
		{
			GameObject child = Sit.transform.GetChild(i).gameObject;

			switch (child.name)
			{
				case "H":
					Sit_Head = child;
					break;

				case "HG":
					Sit_HeadG = child;
					break;

				case "MG":
					Sit_MaskG = child;
					break;

				case "EG":
					Sit_EyesG = child;
					break;

				case "FA":
					Sit_FrontArm = child;
					ArmFront = child.GetComponent<SpriteRenderer>().sprite;
					break;

				case "BA":
					Sit_BackArm = child;
					ArmBack = child.GetComponent<SpriteRenderer>().sprite;
					break;

				case "T":
					Sit_Top = child;
					break;

				case "P":
					Sit_Pant = child;
					break;

				case "S":
					Sit_Shoes = child;
					break;

				case "FHP":
					Sit_FHoldPos = child;
					break;

				case "BHP":
					Sit_BHoldPos = child;
					break;
			}
		}
	}

	/// <summary>
	/// Unlike the stand and sit scans, this leaves ArmFront and ArmBack alone and looks for no hold
	/// anchors.
	/// </summary>
	public void GetSleepObjects()
	{
		for (int i = 0; i < Sleep.transform.childCount; ++i)
		{
			GameObject child = Sleep.transform.GetChild(i).gameObject;

			switch (child.name)
			{
				case "H":
					Sleep_Head = child;
					break;

				case "HG":
					Sleep_HeadG = child;
					break;

				case "MG":
					Sleep_MaskG = child;
					break;

				case "EG":
					Sleep_EyesG = child;
					break;

				case "FA":
					Sleep_FrontArm = child;
					break;

				case "BA":
					Sleep_BackArm = child;
					break;

				case "T":
					Sleep_Top = child;
					break;

				case "P":
					Sleep_Pant = child;
					break;

				case "S":
					Sleep_Shoes = child;
					break;
			}
		}
	}

	/// <summary>
	/// Picks worn garments by tag among direct children; other tags are ignored, and when two
	/// children share a tag the later one wins.
	/// </summary>
	public void GetWornCloth()
	{
		for (int i = 0; i < transform.childCount; ++i)
		{
			if (transform.GetChild(i).gameObject.tag == "shirts")
			{
				currshirt = transform.GetChild(i).gameObject;
			}
			else if (transform.GetChild(i).gameObject.tag == "pants")
			{
				currpant = transform.GetChild(i).gameObject;
			}
			else if (transform.GetChild(i).gameObject.tag == "headg")
			{
				currheadg = transform.GetChild(i).gameObject;
			}
			else if (transform.GetChild(i).gameObject.tag == "maskg")
			{
				currmaskg = transform.GetChild(i).gameObject;
			}
			else if (transform.GetChild(i).gameObject.tag == "eyeg")
			{
				curreyeg = transform.GetChild(i).gameObject;
			}
		}
	}

	// Use this for initialization
	void Start()
	{
		// GetStates must come first, because the three pose scans read Stand, Sit and Sleep.
		GetStates();
		GetArmStates();
		GetStandObjects();
		GetSitObjects();
		GetSleepObjects();
		GetWornCloth();

		sto = GetComponent<SetTheOrder>();
		// Needs a scene object named GlobalObjects carrying a GlobalObjects component, or the
		// following lookups throw.
		GlobalObjects = GameObject.Find("GlobalObjects");
		OutsideBoundary = GlobalObjects.GetComponent<GlobalObjects>().OutsideBoundary;
		maincam = GlobalObjects.GetComponent<GlobalObjects>().maincam;
		walls = GlobalObjects.GetComponent<GlobalObjects>().walls;
		floors = GlobalObjects.GetComponent<GlobalObjects>().floors;
		previouspos = new Vector3(0, 0, 0);
		flurrys = new List<string>();

	}

	/// <summary>
	/// Frees the current seat or bed by hiding its Occupied marker, then shows only the standing
	/// rig.
	/// </summary>
	public void faceBR()
	{
		if (currchairbed)
		{
			currchairbed.SetActive(false);
			currchairbed = null;
		}
		Stand.SetActive(true);
		Sleep.SetActive(false);
		Sit.SetActive(false);

		Stand.transform.localScale = new Vector3(Stand.transform.localScale.x, Stand.transform.localScale.y, Stand.transform.localScale.z);
	}

	/// <summary>
	/// Copies the standing rig's scale onto the sleep rig, so both poses match in size and facing.
	/// </summary>
	public void SleepingR()
	{
		Stand.SetActive(false);
		Sleep.SetActive(true);
		Sit.SetActive(false);
		Sleep.transform.localScale = new Vector3(Stand.transform.localScale.x, Stand.transform.localScale.y, Stand.transform.localScale.z);
	}

	public void SleepingL()
	{
		Stand.SetActive(false);
		Sleep.SetActive(true);
		Sit.SetActive(false);
		// Negating x mirrors the pose: a stand scale of (1, 1, 1) gives a sleep scale of (-1, 1,
		// 1). SittingL below mirrors the same way.
		Sleep.transform.localScale = new Vector3(-Stand.transform.localScale.x, Stand.transform.localScale.y, Stand.transform.localScale.z);
	}

	public void SittingR()
	{
		Stand.SetActive(false);
		Sleep.SetActive(false);
		Sit.SetActive(true);
		Sit.transform.localScale = new Vector3(Stand.transform.localScale.x, Stand.transform.localScale.y, Stand.transform.localScale.z);
	}

	public void SittingL()
	{
		Stand.SetActive(false);
		Sleep.SetActive(false);
		Sit.SetActive(true);
		Sit.transform.localScale = new Vector3(-Stand.transform.localScale.x, Stand.transform.localScale.y, Stand.transform.localScale.z);
	}

	/// <summary>
	/// Puts the object just 0.01 in front of the Sleep pose in Z and keeps its old position in
	/// currcharpos for SetOffChar.
	/// </summary>
	public void SetOnChar(GameObject a) {
		sleeping = true;
		currchar = a;
		currcharpos = a.transform.position;
		a.transform.position = new Vector3(a.transform.position.x, a.transform.position.y, Sleep.transform.position.z - 0.01f);
	}

	/// <summary>
	/// currcharpos holds only the last SetOnChar position, so each SetOnChar must be matched by one
	/// SetOffChar before the next.
	/// </summary>
	public void SetOffChar(GameObject a) {
		a.transform.position = currcharpos;
	}

	/// <summary>
	/// Eases the removed item from where it starts toward 0.6 down and a random sideways offset of
	/// up to ±0.3 over 10 steps of 0.01 s.
	/// </summary>
	IEnumerator droptofeet(GameObject dropthis)
	{
		float x = 0f;
		// Drawn once, so the whole slide drifts to one side.
		float randval = Random.Range(-0.3f, 0.3f);
		Vector3 pos = dropthis.transform.position;
		// x runs 0, 0.1 … 0.9 and the tenth add makes it just over 1, so the last Lerp is at about
		// 0.9: for example, the item ends about 0.54 below its start.
		do
		{
			dropthis.transform.position = Vector3.Lerp(pos, new Vector3(pos.x + randval, pos.y - 0.6f, pos.z), x);
			x += 0.1f;

			yield return new WaitForSeconds(.01f);
		} while (x < 1);
	}

	/// <summary>
	/// StartCoroutine runs up to the first yield at once, so the 0.01 s wait makes SetOnChar run
	/// after the drop has reparented the character and fixed its local z.
	/// </summary>
	IEnumerator onchar(GameObject a) {
		yield return new WaitForSeconds(.01f);
		SetOnChar(a);
	}

	/// <summary>
	/// Walks the garment's children by name. Main pieces (Top, PStand, HeadStand, EyeStand,
	/// MaskStand and the Null cases) release the old item and hide the garment; companion pieces
	/// such as TopSleep or PSit only copy sprites onto the other rigs.
	/// </summary>
	public void WearClothes(GameObject cloth)
	{
		GetComponent<AudioSource>().clip = clothchange;
		GetComponent<AudioSource>().Play();
		for (int i = 0; i < cloth.transform.childCount; ++i)
		{
			GameObject child = cloth.transform.GetChild(i).gameObject;

			switch (child.name)
			{
				case "Top":
					Stand_Top.GetComponent<SpriteRenderer>().sprite = child.GetComponent<SpriteRenderer>().sprite;
					Sit_Top.GetComponent<SpriteRenderer>().sprite = child.GetComponent<SpriteRenderer>().sprite;

					// No null check here, so a shirt must already be worn, either from
					// GetWornCloth or from an earlier swap.
					currshirt.SetActive(true);
					currshirt.transform.position = transform.position;
					StartCoroutine(droptofeet(currshirt));
					currshirt = cloth;
					cloth.SetActive(false);
					break;

				case "TopSleep":
					Sleep_Top.GetComponent<SpriteRenderer>().sprite = child.GetComponent<SpriteRenderer>().sprite;
					break;

				case "FrontArm":
					// The normal arm sprite is drawn only while nothing is held, but it is stored
					// either way.
					if (!isHoldF)
					{
						Stand_FrontArm.GetComponent<SpriteRenderer>().sprite = child.GetComponent<SpriteRenderer>().sprite;
						Sit_FrontArm.GetComponent<SpriteRenderer>().sprite = child.GetComponent<SpriteRenderer>().sprite;
					}
					ArmFront = child.GetComponent<SpriteRenderer>().sprite;
					break;

				case "FrontArmHold":
					if (isHoldF)
					{
						Stand_FrontArm.GetComponent<SpriteRenderer>().sprite = child.GetComponent<SpriteRenderer>().sprite;
						Sit_FrontArm.GetComponent<SpriteRenderer>().sprite = child.GetComponent<SpriteRenderer>().sprite;
					}
					ArmFrontHold = child.GetComponent<SpriteRenderer>().sprite;
					break;

				case "BackArm":
					if (!isHoldB)
					{
						Stand_BackArm.GetComponent<SpriteRenderer>().sprite = child.GetComponent<SpriteRenderer>().sprite;
						Sit_BackArm.GetComponent<SpriteRenderer>().sprite = child.GetComponent<SpriteRenderer>().sprite;
					}
					ArmBack = child.GetComponent<SpriteRenderer>().sprite;
					break;

				case "BackArmHold":
					if (isHoldB)
					{
						Stand_BackArm.GetComponent<SpriteRenderer>().sprite = child.GetComponent<SpriteRenderer>().sprite;
						Sit_BackArm.GetComponent<SpriteRenderer>().sprite = child.GetComponent<SpriteRenderer>().sprite;
					}
					ArmBackHold = child.GetComponent<SpriteRenderer>().sprite;
					break;

				case "FrontArmSleep":
					Sleep_FrontArm.GetComponent<SpriteRenderer>().sprite = child.GetComponent<SpriteRenderer>().sprite;
					break;

				case "BackArmSleep":
					Sleep_BackArm.GetComponent<SpriteRenderer>().sprite = child.GetComponent<SpriteRenderer>().sprite;
					break;

				case "PStand":
					Stand_Pant.GetComponent<SpriteRenderer>().sprite = child.GetComponent<SpriteRenderer>().sprite;
					currpant.SetActive(true);
					currpant.transform.position = transform.position;
					StartCoroutine(droptofeet(currpant));
					currpant = cloth;
					cloth.SetActive(false);
					break;

				case "PSit":
					Sit_Pant.GetComponent<SpriteRenderer>().sprite = child.GetComponent<SpriteRenderer>().sprite;
					break;

				case "PSleep":
					Sleep_Pant.GetComponent<SpriteRenderer>().sprite = child.GetComponent<SpriteRenderer>().sprite;
					break;

				case "HeadStand":
					Stand_HeadG.GetComponent<SpriteRenderer>().sprite = child.GetComponent<SpriteRenderer>().sprite;
					// The headgear collider is on only while a sprite is shown; NullHead turns it
					// off on all three rigs.
					Stand_HeadG.GetComponent<BoxCollider2D>().enabled = true;

					Sit_HeadG.GetComponent<SpriteRenderer>().sprite = child.GetComponent<SpriteRenderer>().sprite;
					Sit_HeadG.GetComponent<BoxCollider2D>().enabled = true;

					currheadg.SetActive(true);
					currheadg.transform.position = transform.position;
					StartCoroutine(droptofeet(currheadg));
					currheadg = cloth;

					cloth.SetActive(false);
					break;

				case "HeadSleep":
					Sleep_HeadG.GetComponent<SpriteRenderer>().sprite = child.GetComponent<SpriteRenderer>().sprite;
					Sleep_HeadG.GetComponent<BoxCollider2D>().enabled = true;
					break;


				case "EyeStand":
					Stand_EyesG.GetComponent<SpriteRenderer>().sprite = child.GetComponent<SpriteRenderer>().sprite;
					Stand_EyesG.GetComponent<BoxCollider2D>().enabled = true;
					Sit_EyesG.GetComponent<SpriteRenderer>().sprite = child.GetComponent<SpriteRenderer>().sprite;
					Sit_EyesG.GetComponent<BoxCollider2D>().enabled = true;

					curreyeg.SetActive(true);
					curreyeg.transform.position = transform.position;
					StartCoroutine(droptofeet(curreyeg));
					curreyeg = cloth;
					cloth.SetActive(false);
					break;

				case "EyeSleep":
					Sleep_EyesG.GetComponent<SpriteRenderer>().sprite = child.GetComponent<SpriteRenderer>().sprite;
					Sleep_EyesG.GetComponent<BoxCollider2D>().enabled = true;
					break;


				case "MaskStand":
					Stand_MaskG.GetComponent<SpriteRenderer>().sprite = child.GetComponent<SpriteRenderer>().sprite;
					Stand_MaskG.GetComponent<BoxCollider2D>().enabled = true;
					Sit_MaskG.GetComponent<SpriteRenderer>().sprite = child.GetComponent<SpriteRenderer>().sprite;
					Sit_MaskG.GetComponent<BoxCollider2D>().enabled = true;

					currmaskg.SetActive(true);
					currmaskg.transform.position = transform.position;
					StartCoroutine(droptofeet(currmaskg));
					currmaskg = cloth;
					cloth.SetActive(false);
					break;

				case "MaskSleep":
					Sleep_MaskG.GetComponent<SpriteRenderer>().sprite = child.GetComponent<SpriteRenderer>().sprite;
					Sleep_MaskG.GetComponent<BoxCollider2D>().enabled = true;
					break;

				// Clears the slot on every rig, drops any old item, then stores the Null garment
				// itself as current. A later HeadStand swap therefore reactivates it and drops it
				// back like any other item.
				case "NullHead":
					Stand_HeadG.GetComponent<SpriteRenderer>().sprite = null;
					Stand_HeadG.GetComponent<BoxCollider2D>().enabled = false;
					Sit_HeadG.GetComponent<SpriteRenderer>().sprite = null;
					Sit_HeadG.GetComponent<BoxCollider2D>().enabled = false;
					Sleep_HeadG.GetComponent<SpriteRenderer>().sprite = null;
					Sleep_HeadG.GetComponent<BoxCollider2D>().enabled = false;
					if (currheadg)
					{
						currheadg.SetActive(true);
						currheadg.transform.position = transform.position;
						StartCoroutine(droptofeet(currheadg));
					}
					currheadg = cloth;
					cloth.SetActive(false);
					break;

				case "NullEye":
					Stand_EyesG.GetComponent<SpriteRenderer>().sprite = null;
					Stand_EyesG.GetComponent<BoxCollider2D>().enabled = false;
					Sit_EyesG.GetComponent<SpriteRenderer>().sprite = null;
					Sit_EyesG.GetComponent<BoxCollider2D>().enabled = false;
					Sleep_EyesG.GetComponent<SpriteRenderer>().sprite = null;
					Sleep_EyesG.GetComponent<BoxCollider2D>().enabled = false;
					if (curreyeg)
					{
						curreyeg.SetActive(true);
						curreyeg.transform.position = transform.position;
						StartCoroutine(droptofeet(curreyeg));
					}
					curreyeg = cloth;
					cloth.SetActive(false);
					break;

				case "NullMask":
					Stand_MaskG.GetComponent<SpriteRenderer>().sprite = null;
					Stand_MaskG.GetComponent<BoxCollider2D>().enabled = false;
					Sit_MaskG.GetComponent<SpriteRenderer>().sprite = null;
					Sit_MaskG.GetComponent<BoxCollider2D>().enabled = false;
					Sleep_MaskG.GetComponent<SpriteRenderer>().sprite = null;
					Sleep_MaskG.GetComponent<BoxCollider2D>().enabled = false;
					if (currmaskg)
					{
						currmaskg.SetActive(true);
						currmaskg.transform.position = transform.position;
						StartCoroutine(droptofeet(currmaskg));
					}
					currmaskg = cloth;
					cloth.SetActive(false);
					break;

			}
		}
	}


	public void OnPointerDown(PointerEventData pointerEventData)
	{
		// Runs even when another pointer already holds the character, so the category fields reset
		// on every press.
		ClearCategories();
		if (pointID == -999)
		{
			isFall = false;
			detector.SetActive(false);
			zspace.SetActive(true);
			// Sound only plays when a clip is assigned.
			if (charpickup)
			{
				GetComponent<AudioSource>().clip = charpickup;
				GetComponent<AudioSource>().Play();
			}

			gotinteractor = false;
			// SetZBasedOnY runs only when a SetTheOrder component exists.
			if (GetComponent<SetTheOrder>())
			{
				GetComponent<SetTheOrder>().SetZBasedOnY();
			}
			maincam.GetComponent<CamManager>().GetObj(this.gameObject);

			pointID = pointerEventData.pointerId;
			dragPos = pointerEventData.position;

			// Held objects are moved to the standing anchors because faceBR switches to the
			// standing rig just below.
			if (isHoldF)
			{
				FrontHandObj.transform.position = Stand_FHoldPos.transform.position;
				FrontHandObj.transform.SetParent(Stand_FHoldPos.transform);
			}

			if (isHoldB)
			{
				BackHandObj.transform.position = Stand_BHoldPos.transform.position;
				BackHandObj.transform.SetParent(Stand_BHoldPos.transform);
			}

			// Detaching frees the character from any seat or bed it was parented to on an earlier
			// drop.
			transform.SetParent(null);

			faceBR();

			if (sleeping)
			{
				SetOffChar(currchar);
				sleeping = false;
			}

			screenPoint = Camera.main.WorldToScreenPoint(transform.position);
			// For example, with the character at (2, 1) and the press mapping to (1.5, 0.8), the
			// offset is (0.5, 0.2), which Update adds back to every target.
			offset = transform.position - Camera.main.ScreenToWorldPoint(new Vector3(dragPos.x, dragPos.y, 0));
			isClicked = true;
			// Registers the pointer with GameManager; OnPointerUp removes it with the same id.
			GameObject.Find("GameManager").GetComponent<GameManager>().addPoint(pointID);
		}
	}
	/// <summary>
	/// Only marker names that are present set a field, so values read from an earlier hit in the
	/// same drop remain. Every furniture marker found appends a Type pair to flurrys, whether or
	/// not the place is taken.
	/// </summary>
	private void GetCategories(Transform t)
	{
		for (int j = 0; j < t.childCount; ++j)
		{
			switch (t.GetChild(j).gameObject.name)
			{
				case "SittingPlace":
					Cat_Type = "SittingPlace";
					break;
				case "SleepingPlace":
					Cat_Type = "SleepingPlace";
					break;
				case "Position":
					Cat_Position = t.GetChild(j).gameObject;
					break;
				case "Left":
					Cat_Direction = "Left";
					break;
				case "Right":
					Cat_Direction = "Right";
					break;
				case "Occupied":
					Cat_Occupied = t.GetChild(j).gameObject;
					break;
				case "Stool":
					flurrys.Add("Type");
					flurrys.Add("Stool");
					break;
				case "Couch":
					flurrys.Add("Type");
					flurrys.Add("Couch");
					break;
				case "Orange":
					flurrys.Add("Type");
					flurrys.Add("Orange");
					break;
				case "Wheel":
					flurrys.Add("Type");
					flurrys.Add("Wheel");
					break;
				case "Office":
					flurrys.Add("Type");
					flurrys.Add("Office");
					break;
				case "Bed":
					flurrys.Add("Type");
					flurrys.Add("Bed");
					break;
			}
		}
	}
	private void ClearCategories()
	{
		Cat_Type = null;
		Cat_Direction = null;
		Cat_Position = null;
		Cat_Occupied = null;
	}
	/// <summary>
	/// Acts only for the pointer that started the drag, then frees pointID for the next press.
	/// </summary>
	public void OnPointerUp(PointerEventData pointerEventData)
	{
		if (pointID == pointerEventData.pointerId)
		{
			detector.SetActive(true);
			zspace.SetActive(false);
			// The previous place was already freed by faceBR on pickup; this is set again only if
			// the drop claims a new one.
			currchairbed = null;

			flurrys.Clear();
			flurrys.Add("Character_Name");
			flurrys.Add(gameObject.name);
			if (chardropdown)
			{
				GetComponent<AudioSource>().clip = chardropdown;
				GetComponent<AudioSource>().Play();
			}
			
			GameObject.Find("GameManager").GetComponent<GameManager>().removePoint(pointID);
			pointID = -999;

			isClicked = false;

			// Short ray, 0.1 long, straight down from the character's pivot.
			RaycastHit2D[] hits = Physics2D.RaycastAll(transform.position, -Vector2.up, 0.1f);
			for (int i = 0; i < hits.Length; i++)
			{
				// Colliders on layer 8 and other characters cannot be claimed as places.
				if (hits[i].collider != null && hits[i].collider.gameObject.layer != 8 && hits[i].collider.gameObject.tag != "character")
				{
					GetCategories(hits[i].collider.transform);
					// Acts only on hits that carry an Occupied marker, and only while this drop
					// has not claimed a place yet.
					if (Cat_Occupied && !gotinteractor)
					{
						// An inactive Occupied marker means the place is free; activating it marks
						// the place as taken.
						if (!Cat_Occupied.activeSelf)
						{
							gotinteractor = true;
							switch (Cat_Direction)
							{
								case "Left":
									if (Cat_Type == "SittingPlace")
									{
										Cat_Occupied.SetActive(true);
										currchairbed = Cat_Occupied;
										SittingL();
										// Snaps x and y to the place's Position child and keeps
										// the current z.
										transform.position = new Vector3(Cat_Position.transform.position.x, Cat_Position.transform.position.y, transform.position.z);
										if (isHoldF)
										{
											FrontHandObj.transform.position = Sit_FHoldPos.transform.position;
											FrontHandObj.transform.SetParent(Sit_FHoldPos.transform);
										}

										if (isHoldB)
										{
											BackHandObj.transform.position = Sit_BHoldPos.transform.position;
											BackHandObj.transform.SetParent(Sit_BHoldPos.transform);
										}

										// Parented to the seat so it moves with it. A positive
										// local z is negated, for example 0.3 becomes -0.3, so the
										// character never sits behind its parent.
										transform.SetParent(hits[i].collider.transform);
										if (transform.localPosition.z > 0)
										{
											transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, -1 * transform.localPosition.z);
										}
									}
									else if (Cat_Type == "SleepingPlace")
									{
										Cat_Occupied.SetActive(true);
										currchairbed = Cat_Occupied;
										SleepingL();
										transform.position = new Vector3(Cat_Position.transform.position.x, Cat_Position.transform.position.y, transform.position.z);

										// Each child named Symbol 4 is passed to onchar, which
										// lifts it just in front of the sleep pose.
										for (int j = 0; j < hits[i].collider.transform.childCount; ++j) {
											if(hits[i].collider.transform.GetChild(j).gameObject.name == "Symbol 4") {
												StartCoroutine("onchar", hits[i].collider.transform.GetChild(j).gameObject);
											}
										}

										transform.SetParent(hits[i].collider.transform);
										if (transform.localPosition.z > 0)
										{
											transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, -1 * transform.localPosition.z);
										}
									}
									break;
								case "Right":
									if (Cat_Type == "SittingPlace")
									{
										Cat_Occupied.SetActive(true);
										currchairbed = Cat_Occupied;
										SittingR();
										transform.position = new Vector3(Cat_Position.transform.position.x, Cat_Position.transform.position.y, transform.position.z);

										if (isHoldF)
										{
											FrontHandObj.transform.position = Sit_FHoldPos.transform.position;
											FrontHandObj.transform.SetParent(Sit_FHoldPos.transform);
										}

										if (isHoldB)
										{
											BackHandObj.transform.position = Sit_BHoldPos.transform.position;
											BackHandObj.transform.SetParent(Sit_BHoldPos.transform);
										}

										transform.SetParent(hits[i].collider.transform);
										if (transform.localPosition.z > 0)
										{
											transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, -1 * transform.localPosition.z);
										}
									}
									else if (Cat_Type == "SleepingPlace")
									{
										Cat_Occupied.SetActive(true);
										currchairbed = Cat_Occupied;
										SleepingR();
										transform.position = new Vector3(Cat_Position.transform.position.x, Cat_Position.transform.position.y, transform.position.z);

										for (int j = 0; j < hits[i].collider.transform.childCount; ++j) {
											if(hits[i].collider.transform.GetChild(j).gameObject.name == "Symbol 4") {
												StartCoroutine("onchar", hits[i].collider.transform.GetChild(j).gameObject);
											}
										}

										transform.SetParent(hits[i].collider.transform);
										if (transform.localPosition.z > 0)
										{
											transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, -1 * transform.localPosition.z);
										}
									}
									break;
							}
						}
						else
						{
							// A taken place is skipped; clearing the marker lets a later hit set
							// its own.
							Cat_Occupied = null;
						}
					}
				}
				else if (hits[i].collider != null)
				{
					// A wall-tagged hit starts a fall.
					for (int j = 0; j < walls.Length; ++j)
					{
						if (hits[i].collider.gameObject.tag == "wall")
						{
							isFall = true;
						}
					}
				}
			}
			// For example, a drop onto a bed sends Character_Drop with Character_Name, the object
			// name, Type and Bed.
			Stub.LogEvent("Character_Drop", flurrys.ToArray());

		}
	}

	public void OnDrag(PointerEventData pointerEventData)
	{
		// Only the pointer that holds the character updates the drag target.
		if (pointerEventData.pointerId == pointID)
		{
			dragPos = pointerEventData.position;
		}
	}



	/// <summary>
	/// Ends a fall only while one is running and only when the trigger belongs to one of the
	/// floors.
	/// </summary>
	void OnTriggerEnter2D(Collider2D col)
	{
		for (int i = 0; i < floors.Length; ++i)
		{
			if (isFall)
			{
				if (col.gameObject == floors[i])
				{
					isFall = false;
				}
			}
		}

	}

	void Update()
	{
		if (isFall)
		{
			// Moves 30% of one unit, 0.3 down per frame, so fall speed depends on the frame rate.
			transform.position = Vector3.Lerp(transform.position, new Vector3(transform.position.x, transform.position.y - 1, transform.position.z), 0.3f);
		}

		if (isFallCloth)
		{

		}

		if (isClicked)
		{
			if (!istouchingset)
			{
				sto.SetZValueBasedOnY();
			}

			// The target sits 120 screen pixels above the pointer, so the character shows above
			// the finger.
			Vector3 curScreenPoint = new Vector3(dragPos.x, dragPos.y + 120, ZValue);
			Vector3 curPosition = new Vector3(Camera.main.ScreenToWorldPoint(curScreenPoint).x + offset.x, Camera.main.ScreenToWorldPoint(curScreenPoint).y + offset.y, ZValue);

			previouspos = transform.position;
			// z is set before the Lerp so that depth snaps to ZValue while x and y ease in.
			transform.position = new Vector3(transform.position.x, transform.position.y, ZValue);

			// Covers 30% of the remaining gap each frame: a gap of 1 unit closes by 0.3, then by
			// 0.21.
			transform.position = Vector3.Lerp(transform.position, curPosition, 0.3f);

			// previouspos was saved before z changed, so a step into the boundary polygon also
			// undoes the depth change.
			if (OutsideBoundary.GetComponent<PolygonCollider2D>().OverlapPoint(transform.position))
			{
				transform.position = previouspos;
			}
		}
	}
}
