/*
 * Lets the player pick up a character with a pointer, drag it around the screen, drop it onto
 * furniture, and change the sprites it wears. OnPointerDown claims one pointer, detaches the
 * character and switches it to the standing pose. OnDrag records the pointer's screen position,
 * and Update eases the character toward that position each frame. OnPointerUp releases the pointer
 * and casts a short ray down from the character; from the child names of what it hits, it seats or
 * lays the character on free furniture, or starts a fall on a wall that OnTriggerEnter2D ends at a
 * floor. WearClothes copies sprites from a clothing object's named children onto the pose parts
 * and drops the previous item at the character's feet.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Holds three pose hierarchies, Stand, Sit and Sleep, each with its own top, arm, pant, head, eye
/// and mask parts; every pose method activates one of them and deactivates the other two.
/// </summary>
public class DragDrop : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler
{
	/// <summary>
	/// Set false on pickup and true once the character is placed on furniture, so a single drop
	/// uses at most one place even when the ray hits several.
	/// </summary>
	private bool gotinteractor = true;
	public bool isClicked;
	private bool isFall;
	private bool isFallCloth;
	public float perspectiveZoomSpeed = 0.5f;
	public float orthoZoomSpeed = 0.5f;
	public Vector3 screenPoint;
	public Vector3 dragPos;
	public Vector3 offset;
	private string draglayer = "dragged";
	/// <summary>
	/// -999 means no pointer holds the character; otherwise it holds the pointerId that picked it
	/// up, and only events from that pointer are acted on.
	/// </summary>
	private int pointID = -999;
	public Vector3 previouspos;
	public GameObject Stand;
	public GameObject Stand_Top;
	public GameObject Stand_FrontArm;
	public GameObject Stand_BackArm;
	public GameObject Stand_HeadG;
	public GameObject Stand_MaskG;
	public GameObject Stand_EyesG;
	public GameObject Stand_FHold;
	public GameObject Stand_BHold;
	public GameObject Sit;
	public GameObject Sit_Top;
	public GameObject Sit_FrontArm;
	public GameObject Sit_BackArm;
	public GameObject Sit_HeadG;
	public GameObject Sit_MaskG;
	public GameObject Sit_EyesG;
	public GameObject Sit_FHold;
	public GameObject Sit_BHold;
	public GameObject Sleep;
	public GameObject Sleep_Top;
	public GameObject Sleep_FrontArm;
	public GameObject Sleep_BackArm;
	public GameObject Sleep_HeadG;
	public GameObject Sleep_MaskG;
	public GameObject Sleep_EyesG;
	public GameObject Stand_Pant;
	public GameObject Sit_Pant;
	public GameObject Sleep_Pant;

	/// <summary>
	/// Arm sprites for both hand states of the current clothing; WearClothes fills all four but
	/// applies only the variant matching isHoldF or isHoldB.
	/// </summary>
	public Sprite ArmFrontHold;
	public Sprite ArmBackHold;
	public Sprite ArmFront;
	public Sprite ArmBack;

	/// <summary>
	/// Clothing objects currently worn; each is hidden while worn and shown again and dropped when
	/// replaced.
	/// </summary>
	public GameObject currshirt;
	public GameObject currpant;
	public GameObject currheadg;
	public GameObject curreyeg;
	public GameObject currmaskg;
	public GameObject FrontHandObj;
	
	/// <summary>
	/// Event parameters rebuilt on each drop as alternating key and value strings; created in
	/// Start.
	/// </summary>
	private List<string> flurrys;

	
	public GameObject BackHandObj;

	/// <summary>
	/// When set, FrontHandObj or BackHandObj is reparented to the hold point of the active pose on
	/// pickup and on sitting.
	/// </summary>
	public bool isHoldF = false;
	public bool isHoldB = false;
	public bool isHoldReady = false;

	/// <summary>
	/// Filled by GetCategories from the child names of the object under the character at drop time,
	/// and cleared by ClearCategories on pickup.
	/// </summary>
	private string Cat_Direction;
	private string Cat_Type;
	public GameObject currchairbed;

	/// <summary>
	/// The furniture's Occupied child; while it is active the place counts as taken.
	/// </summary>
	public GameObject Cat_Occupied;
	private GameObject Cat_Position;
	/// <summary>
	/// Colliders that start a fall when the drop ray hits them, and colliders that end the fall
	/// when the character's trigger enters them.
	/// </summary>
	public GameObject[] walls;
	public GameObject[] floors;
	private List<Collider2D> cols;

	public Touch touch;
	public GameObject currchar;
	/// <summary>
	/// Position of the object moved by SetOnChar, restored by SetOffChar when the character is
	/// picked up again.
	/// </summary>
	private Vector3 currcharpos;
	/// <summary>
	/// Found by name in Start; its PolygonCollider2D marks an area the dragged character may not
	/// enter.
	/// </summary>
	public GameObject outside;
	/// <summary>
	/// True while an object has been moved by SetOnChar and not yet restored.
	/// </summary>
	private bool sleeping = false;
	public GameObject maincam;
	private string origlayer;
	
	public AudioClip charpickup;
	public AudioClip chardropdown;
	public AudioClip clothchange;
	
	
	/// <summary>
	/// Hidden when the character is picked up.
	/// </summary>
	public GameObject marker;

    private void Start()
    {
        // Finds the boundary by name and creates flurrys, which OnPointerUp clears and fills, so
        // this must run before any drop.
        Debug.Log(transform.childCount);
        outside = GameObject.Find("OutsideBoundary");
 
       

        
        previouspos = new Vector3(0f, 0f, 0f);

        

	    flurrys = new List<string>();
    }

	/// <summary>
	/// Returns the character to the standing pose. Deactivating currchairbed turns off the Occupied
	/// marker of the place it was on, which lets a later drop treat that place as free.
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

		Stand.transform.localScale = new Vector3(Stand.transform.localScale.x, Stand.transform.localScale.y,
		    Stand.transform.localScale.z);
	}
	
	
	
	/// <summary>
	/// Copies Stand's scale, so the sleep pose faces the same way as standing.
	/// </summary>
	public void SleepingR()
	{
		Stand.SetActive(false);
		Sleep.SetActive(true);
		Sit.SetActive(false);

		Sleep.transform.localScale = new Vector3(Stand.transform.localScale.x, Stand.transform.localScale.y, Stand.transform.localScale.z);
	}
	
	/// <summary>
	/// Negates x to mirror the pose; a Stand scale of (1, 1, 1) gives a Sleep scale of (-1, 1, 1).
	/// SittingR and SittingL follow the same pattern for Sit.
	/// </summary>
	public void SleepingL()
	{
		Stand.SetActive(false);
		Sleep.SetActive(true);
		Sit.SetActive(false);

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
	/// Remembers the object's position and moves it to 0.01 less z than the Sleep pose, keeping x
	/// and y; sleeping tells OnPointerDown to undo this with SetOffChar.
	/// </summary>
	public void SetOnChar(GameObject a)
	{
	    sleeping = true;
	    currchar = a;
	    currcharpos = a.transform.position;
	    a.transform.position = new Vector3(a.transform.position.x,a.transform.position.y, Sleep.transform.position.z-0.01f);
	}
	
	/// <summary>
	/// Only restores the position; the caller clears sleeping.
	/// </summary>
	public void SetOffChar(GameObject a)
	{
		a.transform.position = currcharpos;
	}
	
	/// <summary>
	/// Moves a dropped item down by about 0.6 and sideways by a random amount of up to 0.3 either
	/// way, over about ten steps. timer rises by 0.1 per step, each at least 0.01 seconds apart,
	/// and the loop stops once it reaches 1. The Lerp target is taken from the item's current
	/// position on each step, so the end point moves along with the item.
	/// </summary>
	IEnumerator droptofeet(GameObject dropthis)
	{
		float timer = 0;
		float randval = Random.Range(-0.3f, 0.3f);

        
		Vector2 start = dropthis.transform.position;
		do
		{
			dropthis.transform.position = Vector2.Lerp(start, new Vector2(dropthis.transform.position.x + randval, dropthis.transform.position.y - .6f), timer);
			timer += 0.1f;
			yield return new WaitForSeconds(0.01f);
		} while (timer < 1f);
	}
	
	/// <summary>
	/// The first yield lets OnPointerUp finish reparenting and flipping z before SetOnChar reads
	/// the Sleep pose's position.
	/// </summary>
	IEnumerator onchar(GameObject a)
	{
	    yield return new WaitForSeconds(0.01f);
	    SetOnChar(a);
	}

	/// <summary>
	/// Each child of cloth is matched by name to a slot, and its sprite is copied there; children
	/// with other names are ignored. Stand-named pieces also feed the Sit pose, while Sleep pieces
	/// come from their own children.
	/// </summary>
	public void WearClothes(GameObject cloth)
	{
        // The change sound plays before any slot is updated, even if no child name matches.
        this.GetComponent<AudioSource>().clip = clothchange;
        this.GetComponent<AudioSource>().Play();
        
        for (int i = 0; i < cloth.transform.childCount; i++)
	    {
	        switch (cloth.transform.GetChild(i).gameObject.name)
	        {
	            case "Top":
	                Stand_Top.GetComponent<SpriteRenderer>().sprite = cloth.transform.GetChild(i).gameObject.GetComponent<SpriteRenderer>().sprite;
	                Sit_Top.GetComponent<SpriteRenderer>().sprite = cloth.transform.GetChild(i).gameObject.GetComponent<SpriteRenderer>().sprite;
	                // The previous top is shown again at the character's position and dropped to
	                // its feet before currshirt is reassigned; this case expects currshirt to
	                // already reference an object. The new top is then hidden because the
	                // character now displays it.
	                currshirt.SetActive(true);
	                currshirt.transform.position = transform.position;
	                StartCoroutine(droptofeet(currshirt));
	                currshirt = cloth;
	                
	                cloth.SetActive(false);
	                
	                break;
	            
	            case "TopSleep":
	                Sleep_Top.GetComponent<SpriteRenderer>().sprite = cloth.transform.GetChild(i).gameObject.GetComponent<SpriteRenderer>().sprite;
	                break;
	                
	                
	            // Both arm sprites are stored even when they are not shown, so the hold and
	            // non-hold variants of the current clothing are ready when the hand state changes.
	            case "FrontArm":
	               if(!isHoldF)
	               {
	                   Stand_FrontArm.GetComponent<SpriteRenderer>().sprite = cloth.transform.GetChild(i).gameObject.GetComponent<SpriteRenderer>().sprite;
                    Sit_FrontArm.GetComponent<SpriteRenderer>().sprite = cloth.transform.GetChild(i).gameObject.GetComponent<SpriteRenderer>().sprite;
	               }
	                ArmFront = cloth.transform.GetChild(i).gameObject.GetComponent<SpriteRenderer>().sprite;
	                break;
	            case "FrontArmHold":
	                if(isHoldF)
	                {
	                    Stand_FrontArm.GetComponent<SpriteRenderer>().sprite = cloth.transform.GetChild(i).gameObject.GetComponent<SpriteRenderer>().sprite;
	                    Sit_FrontArm.GetComponent<SpriteRenderer>().sprite = cloth.transform.GetChild(i).gameObject.GetComponent<SpriteRenderer>().sprite;
	                }
	                ArmFrontHold = cloth.transform.GetChild(i).gameObject.GetComponent<SpriteRenderer>().sprite;
	                break;
	            case "BackArm":
	                if(!isHoldB)
	                { 
	                    Stand_BackArm.GetComponent<SpriteRenderer>().sprite = cloth.transform.GetChild(i).gameObject.GetComponent<SpriteRenderer>().sprite;
	                    Sit_BackArm.GetComponent<SpriteRenderer>().sprite = cloth.transform.GetChild(i).gameObject.GetComponent<SpriteRenderer>().sprite;
	                }
	                ArmBack = cloth.transform.GetChild(i).gameObject.GetComponent<SpriteRenderer>().sprite;
	                break;
	            case "BackArmHold":
	                if(isHoldB)
	                {
	                    Stand_BackArm.GetComponent<SpriteRenderer>().sprite = cloth.transform.GetChild(i).gameObject.GetComponent<SpriteRenderer>().sprite;
	                    Sit_BackArm.GetComponent<SpriteRenderer>().sprite = cloth.transform.GetChild(i).gameObject.GetComponent<SpriteRenderer>().sprite;
	                }
	                ArmBackHold = cloth.transform.GetChild(i).gameObject.GetComponent<SpriteRenderer>().sprite;
	                break;
	                
	            case "FrontArmSleep":
	                Sleep_FrontArm.GetComponent<SpriteRenderer>().sprite = cloth.transform.GetChild(i).gameObject.GetComponent<SpriteRenderer>().sprite;
	                break;
	            case "BackArmSleep":
	                Sleep_BackArm.GetComponent<SpriteRenderer>().sprite = cloth.transform.GetChild(i).gameObject.GetComponent<SpriteRenderer>().sprite;
	                break;
	                
	                
	            case "PStand":
	                Stand_Pant.GetComponent<SpriteRenderer>().sprite = cloth.transform.GetChild(i).gameObject.GetComponent<SpriteRenderer>().sprite;
	                currpant.SetActive(true);
	                currpant.transform.position = transform.position;
	                StartCoroutine(droptofeet(currpant));
	                currpant = cloth;
	                cloth.SetActive(false);
	                break;
	            case "PSit":
	                Sit_Pant.GetComponent<SpriteRenderer>().sprite = cloth.transform.GetChild(i).gameObject.GetComponent<SpriteRenderer>().sprite;
	                break;
	            case "PSleep":
	                Sleep_Pant.GetComponent<SpriteRenderer>().sprite = cloth.transform.GetChild(i).gameObject.GetComponent<SpriteRenderer>().sprite;
	                break;
	                
	                
	            case "HeadStand":
	                Stand_HeadG.GetComponent<SpriteRenderer>().sprite = cloth.transform.GetChild(i).gameObject.GetComponent<SpriteRenderer>().sprite;
	                // Gear parts enable their colliders only while a sprite is set; the Null cases
	                // disable them again.
	                Stand_HeadG.GetComponent<BoxCollider2D>().enabled = true;
	                Sit_HeadG.GetComponent<SpriteRenderer>().sprite = cloth.transform.GetChild(i).gameObject.GetComponent<SpriteRenderer>().sprite;
	                Sit_HeadG.GetComponent<BoxCollider2D>().enabled = true;
	                currheadg.SetActive(true);
	                currheadg.transform.position = transform.position;
	                StartCoroutine(droptofeet(currheadg));
	                currheadg = cloth;
	                cloth.SetActive(false);
	                break;
	            case "HeadSleep":
	                Sleep_HeadG.GetComponent<SpriteRenderer>().sprite = cloth.transform.GetChild(i).gameObject.GetComponent<SpriteRenderer>().sprite;
	                Sleep_HeadG.GetComponent<BoxCollider2D>().enabled = true;
	                break;
	                
	                
	                
	            case "EyeStand":
	                Stand_EyesG.GetComponent<SpriteRenderer>().sprite = cloth.transform.GetChild(i).gameObject.GetComponent<SpriteRenderer>().sprite;
	                Stand_EyesG.GetComponent<BoxCollider2D>().enabled = true;
	                Sit_EyesG.GetComponent<SpriteRenderer>().sprite = cloth.transform.GetChild(i).gameObject.GetComponent<SpriteRenderer>().sprite;
	                Sit_EyesG.GetComponent<BoxCollider2D>().enabled = true;
	                curreyeg.SetActive(true);
	                curreyeg.transform.position = transform.position;
	                StartCoroutine(droptofeet(curreyeg));
	                curreyeg = cloth;
	                cloth.SetActive(false);
	                break;
	            case "EyeSleep":
	                Sleep_EyesG.GetComponent<SpriteRenderer>().sprite = cloth.transform.GetChild(i).gameObject.GetComponent<SpriteRenderer>().sprite;
	                Sleep_EyesG.GetComponent<BoxCollider2D>().enabled = true;
	                break;
	                
	                
	            case "MaskStand":
	                Stand_MaskG.GetComponent<SpriteRenderer>().sprite = cloth.transform.GetChild(i).gameObject.GetComponent<SpriteRenderer>().sprite;
	                Stand_MaskG.GetComponent<BoxCollider2D>().enabled = true;
	                Sit_MaskG.GetComponent<SpriteRenderer>().sprite = cloth.transform.GetChild(i).gameObject.GetComponent<SpriteRenderer>().sprite;
	                Sit_MaskG.GetComponent<BoxCollider2D>().enabled = true;
	                currmaskg.SetActive(true);
	                currmaskg.transform.position = transform.position;
	                StartCoroutine(droptofeet(currmaskg));
	                currmaskg = cloth;
	                cloth.SetActive(false);
	                break;
	            case "MaskSleep":
	                Sleep_MaskG.GetComponent<SpriteRenderer>().sprite = cloth.transform.GetChild(i).gameObject.GetComponent<SpriteRenderer>().sprite;
	                Sleep_MaskG.GetComponent<BoxCollider2D>().enabled = true;
	                break;
	                
	                
	            // Removes head gear from all three poses. Unlike the Top and PStand cases, it
	            // checks currheadg before dropping it. The null-marker cloth itself becomes
	            // currheadg and is hidden, so it is shown and dropped like any other item when new
	            // head gear is worn.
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

	/// <summary>
	/// A press from a second pointer is ignored while one already holds the character. On the first
	/// press it plays the pickup sound and registers the pointer with ZOrder, CamManager and the
	/// GameManager. It then moves held objects to the standing hold points, detaches the character
	/// from any furniture and switches it to standing.
	/// </summary>
	public void OnPointerDown(PointerEventData pointerEventData)
	{
	    // Type, direction, position and Cat_Occupied are cleared per pickup.
	    ClearCategories();
		
		if (pointID == -999)
		{
		    isFall = false;
		    if (marker && marker.activeSelf)
		    {
		        marker.SetActive(false);
		    }
		    
		    
		    if (charpickup)
		    {
		        this.GetComponent<AudioSource>().clip = charpickup;
		        this.GetComponent<AudioSource>().Play();
		    }
		    // Allows the next drop to place the character on furniture again.
		    gotinteractor = false;
			GetComponent<ZOrder>().startZOrder();
			maincam.GetComponent<CamManager>().GetObj(gameObject);
			pointID = pointerEventData.pointerId;
			dragPos = pointerEventData.position;

			if (isHoldF)
			{
				FrontHandObj.transform.position = Stand_FHold.transform.position;
			    FrontHandObj.transform.SetParent(Stand_FHold.transform);
			}
			if (isHoldB)
			{
				BackHandObj.transform.position = Stand_BHold.transform.position;
			    BackHandObj.transform.SetParent(Stand_BHold.transform);
            }
			
			
			// Unparenting before faceBR lets the character move in world space instead of with the
			// furniture it was on.
			transform.SetParent(null);
			faceBR();
			// Puts back any object that SetOnChar moved when the character lay down.
			if (sleeping)
			{
				SetOffChar(currchar);
				sleeping = false;
			}
			
            screenPoint = Camera.main.WorldToScreenPoint(transform.position);
		
            // World-space gap between the character and the touched point; Update adds it back so
            // the grab point stays under the pointer.
            offset = transform.position - Camera.main.ScreenToWorldPoint(new Vector3(dragPos.x, dragPos.y, 0f));
		    isClicked = true;

            GameObject.Find("GameManager").GetComponent<GameManager>().addPoint(pointID);
        }


	}

	/// <summary>
	/// Reads the furniture's layout from its child names: SittingPlace or SleepingPlace sets the
	/// type, Left or Right the facing, Position the anchor, and Occupied the marker. Furniture kind
	/// names append a Type key and value to flurrys. Names that match no case are ignored, and a
	/// field keeps its earlier value when no child sets it.
	/// </summary>
	private void GetCategories(Transform t)
	{
		for (int i = 0; i < t.childCount; i++)
		{
		    switch(t.transform.GetChild(i).gameObject.name)
		    {
		        case "SittingPlace":
		            Cat_Type = "SittingPlace";
		            break;
		        case "SleepingPlace":
		            Cat_Type = "SleepingPlace";
		            break;
		        case "Position":
		            Cat_Position = t.transform.GetChild(i).gameObject;
		            break;
		        case "Left":
		            Cat_Direction = "Left";
		            break;
		        case "Right":
		            Cat_Direction = "Right";
		            break;
		        case "Occupied":
		            Cat_Occupied = t.transform.GetChild(i).gameObject;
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

	/// <summary>
	/// Runs on every pointer down, even one the pointer check ignores, so values from a previous
	/// drop don't carry into the next.
	/// </summary>
	private void ClearCategories()
	{
	    Cat_Type = null;
	    Cat_Direction = null;
	    Cat_Position = null;
	    Cat_Occupied = null;
	}
	/// <summary>
	/// Acts only on the pointer that picked the character up. It resets flurrys with the
	/// character's name, releases the pointer, and then checks what lies just below the character.
	/// </summary>
	public void OnPointerUp(PointerEventData pointerEventData)
	{

		if (pointID == pointerEventData.pointerId)
		{
		    currchairbed = null;
	        
		    flurrys.Clear();
		    flurrys.Add("Character_Name");
		    flurrys.Add(gameObject.name);
		    
		    
            if (chardropdown)
            {
                this.GetComponent<AudioSource>().clip = chardropdown;
                this.GetComponent<AudioSource>().Play();
            }
		    
            

		    GameObject.Find("GameManager").GetComponent<GameManager>().removePoint(pointID);
			pointID = -999;
			isClicked = false;
		    
			GetComponent<ZOrder>().SetZOrder();

			
			// Returns every collider on a 0.1-unit ray straight down from the character's
			// position, including any the ray starts inside.
			var hit = Physics2D.RaycastAll(transform.position, -Vector2.up, 0.1f);
			for (int i = 0; i < hit.Length; i++)
			{
				// Walls are checked only in the else branch below, so a wall starts a fall only if
				// its collider is on layer 8 or tagged character.
				if (hit[i].collider != null && hit[i].collider.gameObject.layer != 8 && (hit[i].collider.gameObject.tag != "character"))
				{
				    GetCategories(hit[i].collider.transform);
				    // A place is used only if it has an Occupied child, no earlier hit in this
				    // drop has already placed the character, and the marker is inactive.
				    if (Cat_Occupied && !gotinteractor)
				    {
				        if(!Cat_Occupied.activeSelf)
				        {
				            gotinteractor = true;
				            switch (Cat_Direction)
				            {
				                // Sitting and sleeping follow the same steps: mark the place
				                // occupied, keep it in currchairbed so faceBR can free it, switch
				                // the pose, and snap x and y to the Position child while keeping
				                // z. Then the character is parented to the furniture.
				                case "Left":
				                    if(Cat_Type == "SittingPlace") {
				                        Cat_Occupied.SetActive(true);
				                        currchairbed = Cat_Occupied;
				                        SittingL();
				                        transform.position = new Vector3(Cat_Position.transform.position.x,Cat_Position.transform.position.y, transform.position.z);
				                        if (isHoldF)
				                        {
				                            FrontHandObj.transform.position = Sit_FHold.transform.position;
				                            FrontHandObj.transform.SetParent(Sit_FHold.transform);
				                        }
				                        if (isHoldB)
				                        {
				                            BackHandObj.transform.position = Sit_BHold.transform.position;
				                            BackHandObj.transform.SetParent(Sit_BHold.transform);
				                        }
				                        transform.SetParent(hit[i].collider.transform);
				                        // After parenting, a positive local z is negated: a local
				                        // z of 0.2 becomes -0.2, while zero or negative values are
				                        // left as they are.
				                        if (transform.localPosition.z > 0)
				                        {
				                        	transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, -1 * transform.localPosition.z);
				                        }
				                    }
				                    else if(Cat_Type == "SleepingPlace"){
				                        Cat_Occupied.SetActive(true);
				                        currchairbed = Cat_Occupied;
				                        SleepingL();
				                        transform.position = new Vector3(Cat_Position.transform.position.x,Cat_Position.transform.position.y, transform.position.z);
				                        // Every child named Symbol 4 is handed to SetOnChar
				                        // through onchar after a short wait.
				                        for (int j = 0; j < hit[i].collider.transform.childCount; j++)
				                        {
				                            if (hit[i].collider.transform.GetChild(j).gameObject.name == "Symbol 4")
				                            {
				                                StartCoroutine(onchar(hit[i].collider.transform.GetChild(j).gameObject));
				                            }
				                        }
				                        transform.SetParent(hit[i].collider.transform);

				                        if (transform.localPosition.z > 0)
				                        {
				                            transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y,
				                                -1 * transform.localPosition.z);
				                        }
				                    }
				                    
				                    break;
				                // Mirrors Left but uses the unflipped poses.
				                case "Right":
				                    if(Cat_Type == "SittingPlace") {
				                        Cat_Occupied.SetActive(true);
				                        currchairbed = Cat_Occupied;
				                        SittingR();
				                        transform.position = new Vector3(Cat_Position.transform.position.x,Cat_Position.transform.position.y, transform.position.z);
				                        if (isHoldF)
				                        {
				                            FrontHandObj.transform.position = Sit_FHold.transform.position;
				                            FrontHandObj.transform.SetParent(Sit_FHold.transform);
				                        }
				                        if (isHoldB)
				                        {
				                            BackHandObj.transform.position = Sit_BHold.transform.position;
				                            BackHandObj.transform.SetParent(Sit_BHold.transform);
				                        }
				                        transform.SetParent(hit[i].collider.transform);
				                        if (transform.localPosition.z > 0)
				                        {
				                        	transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, -1 * transform.localPosition.z);

				                        }
				                    }
				                    else if(Cat_Type == "SleepingPlace"){
				                        Cat_Occupied.SetActive(true);
				                        currchairbed = Cat_Occupied;
				                        SleepingR();
				                        transform.position = new Vector3(Cat_Position.transform.position.x,Cat_Position.transform.position.y, transform.position.z);
				                        for (int j = 0; j < hit[i].collider.transform.childCount; j++)
				                        {
				                            if (hit[i].collider.transform.GetChild(j).gameObject.name == "Symbol 4")
				                            {
				                                StartCoroutine(onchar(hit[i].collider.transform.GetChild(j).gameObject));
				                            }
				                        }
				                        transform.SetParent(hit[i].collider.transform);
				                        if (transform.localPosition.z > 0)
				                        {
				                            transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y,
				                                -1 * transform.localPosition.z);
				                        }
				    }
				    break;
				            }
				            
				        }
				        else
				        {
				            // A taken place is forgotten, so a later hit without its own Occupied
				            // child does not reuse this marker.
				            Cat_Occupied = null;
				        }
				    }

				}
				else if(hit[i].collider != null)
				{
				    // Touching any listed wall sets isFall, and Update then pulls the character
				    // down until OnTriggerEnter2D reaches a floor.
				    for (int j = 0; j < walls.Length; j++)
				    {
				        if (hit[i].collider.gameObject == walls[j])
				        {
				            isFall = true;
				        }
				    }
				}
			}

			// The list collects furniture type and character name as key/value pairs for this drop's
			// event.
			Stub.LogEvent("Character_Drop",flurrys.ToArray());
		}
	}

	/// <summary>
	/// Only stores the screen position; Update reads it each frame to move the character.
	/// </summary>
	public void OnDrag(PointerEventData pointerEventData)
	{
		if(pointerEventData.pointerId == pointID) {
			dragPos = pointerEventData.position;
		}

	}


    /// <summary>
    /// Ends a fall when the character's trigger enters any collider in floors; entries while not
    /// falling change nothing.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D col)
    {
        for (int i = 0; i < floors.Length; i++)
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
			// Each frame moves 30% of the way to a point 1 unit lower, which is 0.3 units down per
			// frame regardless of frame time.
			transform.position = Vector3.Lerp(transform.position, new Vector3(transform.position.x, transform.position.y - 1, transform.position.z), 0.3f);

		}

		if (isClicked)
		{
            // Aims 120 pixels above the pointer in screen space, then converts to world space and
            // adds the grab offset.
            Vector3 curr = new Vector3(dragPos.x, dragPos.y+120f, Camera.main.nearClipPlane);
            Vector3 curr2 = Camera.main.ScreenToWorldPoint(curr) + offset;
			previouspos = transform.position;

			// Covers 30% of the remaining distance per frame: a target 10 units away is 7 units
			// away after one frame and 4.9 after two.
			transform.position = Vector3.Lerp(transform.position, curr2, 0.3f);

            
			// If the new position lies inside the boundary polygon, the step is undone, so the
			// character stops at the edge instead of entering it.
			if (outside.GetComponent<PolygonCollider2D>().OverlapPoint(transform.position))
			{
				transform.position = previouspos;
			}
        }
	}
}
