using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Drag-and-drop for items: while pressed the item follows one pointer, on release it may fall off
/// a wall or be handed to a character's front or back hold collider.
/// </summary>
public class ISO_Holdables : MonoBehaviour,IPointerDownHandler, IPointerUpHandler, IDragHandler
{

    [HideInInspector]
    public  GameObject GlobalObjects; //GlobalObjects in the scene

    [HideInInspector]
    public  GameObject detector, zspace; //detector and z_space are the children of this object

    //gameObject arrays for the floors and walls
    [HideInInspector]
    public  GameObject[] walls, floors;
    [HideInInspector]
    public  bool isClicked, isFall;
    //Booleans for checking holds
    bool isHeldFront, isHeldBack;
    [HideInInspector]
    public Vector3 screenPoint, dragPos, offset; //for drag and drop
    [HideInInspector]
    public Vector3 previouspos; //previous pos holders

    [HideInInspector]
    public GameObject OutsideBoundary; //boundary for objects
    [HideInInspector]
    public GameObject maincam;
    [HideInInspector]
    public Collider2D[] hit2 = new Collider2D[10]; //Collider holder for holding
    [HideInInspector]
    public ContactFilter2D cf = new ContactFilter2D(); 

    public bool istouchingset; //is holdable object inside a placefurniture object
    string draglayer= "dragged"; //layer where the objects goes when dragged

    SetTheOrder sto; //storring setzvaluebasedon y
    [HideInInspector]
    public bool isfallok = true; //if object is fineto fall
    public float ZValue; //zvalue of the object
    string origlayer; //original layer holder

    GameObject currchar; //currently touching character

    float touchoffset; //offset for touching
    /// <summary>
    /// -999 means no pointer owns this item; only the pointer that pressed it can drag or release
    /// it.
    /// </summary>
    int pointID = -999; //pointID being held

    float timedel = 0.25f; //time delay when long pressing on object

    int initcount; //frame count when initial touch
    Vector2 initpos; //initial pointer pos

    Coroutine tempcor;

    public bool hasState;
    public AudioClip placedown; //audio clip
    void Start()
    {
       


        //assign currentobjects
        GlobalObjects = GameObject.Find("GlobalObjects");
        OutsideBoundary = GlobalObjects.GetComponent<GlobalObjects>().OutsideBoundary;
        maincam = GlobalObjects.GetComponent<GlobalObjects>().maincam;
        walls = GlobalObjects.GetComponent<GlobalObjects>().walls;
        floors = GlobalObjects.GetComponent<GlobalObjects>().floors;
        //set the necessary objects in the start
        GetZDetection();

        //getting setthe order component
        sto = GetComponent<SetTheOrder>();
        previouspos = new Vector3(0, 0, 0); //current 0 previous pos
    }
    void GetZDetection()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            //checking two prefav children. detector and zspace
            switch (transform.GetChild(i).gameObject.name)
            {
                case "Detector":
                    detector = transform.GetChild(i).gameObject;
                    break;
                case "Z_Space":
                    zspace = transform.GetChild(i).gameObject;
                    break;
                default:
                    break;
            }
        }
    }
    /// <summary>
    /// After timedel seconds the item is lifted 120 screen pixels above the finger so it is not
    /// hidden under it; with timedel 0 this happens on the next frame.
    /// </summary>
    IEnumerator addoffset() //add extra offset
    {

        yield return new WaitForSeconds(timedel);
        touchoffset = 120f;
    }


    //by pressing on object
    public void OnPointerDown(PointerEventData pointerEventData)
    {
        // Ignore extra presses while another pointer already holds the item.
        if (pointID == -999)
        {
            isFall = false;

            //deactivate detector object
            detector.SetActive(false);
            zspace.SetActive(true);
            // Pressing an item a character is holding takes it back: unparent it and clear that
            // character's hold flag before dragging starts.
            if (isHeldFront)
            {
                isHeldFront = false;
                transform.SetParent(null);
                currchar.GetComponent<ISO_Character>().isHoldF = false;
            }
            if (isHeldBack)
            {
                isHeldBack = false;
                transform.SetParent(null);
                currchar.GetComponent<ISO_Character>().isHoldB = false;
            }

            initcount = Time.frameCount;
            initpos = pointerEventData.position;

            // Camera manager is told which object is being dragged.
            maincam.GetComponent<CamManager>().GetObj(gameObject);

            //get pointId
            pointID = pointerEventData.pointerId;

            //get pointer position
            dragPos = pointerEventData.position;

            //initial position
            screenPoint = Camera.main.WorldToScreenPoint(transform.position);

            //offset
            offset = transform.position - Camera.main.ScreenToWorldPoint(new Vector3(dragPos.x, dragPos.y, 0));
            // Items with states keep the 0.25 s delay so a quick tap can switch state without the
            // item jumping up.
            isClicked = true;
            //if it has state, just slightly increase offset
            if (!hasState)
            {
                timedel = 0;
            }else if(hasState)
            {
                timedel = 0.25f;
            }
            // The handle is kept so a quick tap can cancel the lift in OnPointerUp.
            tempcor = StartCoroutine(addoffset());
            GameObject.Find("GameManager").GetComponent<GameManager>().addPoint(pointID);
        }

    }

    //when releasing click
    public void OnPointerUp(PointerEventData pointerEventData)
    {
        // Only the pointer recorded in OnPointerDown may end the drag.
        if (pointID == pointerEventData.pointerId)
        {
            detector.SetActive(true);
            zspace.SetActive(false);

            //offset position and set pointId
            if (((Time.frameCount - initcount) * Time.deltaTime) < 0.25f
                && Vector2.Distance(pointerEventData.position, initpos) < 15f)
            {
                
                // A tap is under 0.25 s (frames times current deltaTime, so an estimate) and under
                // 15 pixels of movement; a tap stops the pending lift and is not logged as a drop.
                if(tempcor!=null)
                {
                    StopCoroutine(tempcor);
                }

            }
            else
            {
                Stub.LogEvent("Item_Drop", new string[] { "Item_Name", gameObject.name });
                //log
            }
            //play audio when charactewr
            if (placedown && GetComponent<AudioSource>())
            {
                GetComponent<AudioSource>().clip = placedown;
                GetComponent<AudioSource>().Play();
            }

            // A lift still pending after a quick drag must not fire after the release.
            StopCoroutine(tempcor);
            touchoffset = 0;
            GameObject.Find("GameManager").GetComponent<GameManager>().removePoint(pointID);
            // Resetting to -999 frees the item for the next press; this must follow removePoint,
            // which still needs the id.
            pointID = -999;
            isClicked = false;

            //check if near wall collider so that
            //object falls
           RaycastHit2D[] hits =  Physics2D.RaycastAll(transform.position, -Vector2.up,0.1f);
            isfallok = true;

            //overlap check for holdable areas
            //for objects with box collider
            
            cf.useTriggers = true;
            // A fresh buffer each release; at most 10 overlaps are seen and extras are ignored.
            hit2 = new Collider2D[10];
            Collider2D me = GetComponent<Collider2D>();
            // Trigger colliders are included so character hold zones count as hits.
            int numberOfHits = me.OverlapCollider(cf, hit2);

            for (int i = 0; i < numberOfHits; i++)
            {
                //if it collides with the front holdable collider
                if (hit2[i].gameObject.tag == "fronthold")
                {
                    //if this object is a furniture,do not allow to fall
                    if(gameObject.tag=="furniture")
                    {
                        // Furniture released over a hold zone must not fall on the wall check
                        // below.
                        isfallok = false;
                    }
                    if (gameObject.tag == "furniture" || gameObject.tag == "drinking")
                    {
                        //if the front hold is ready
                        if (hit2[i].GetComponent<ISO_HoldReady>().FReady && hit2[i].transform.childCount == 0)
                        {
                            // Hand the item over only if the zone is ready and empty; the
                            // character's ISO_Character sits two parents above the hold zone.
                            hit2[i].gameObject.transform.parent.parent.GetComponent<ISO_Character>().FrontHandObj = this.gameObject;
                            hit2[i].gameObject.transform.parent.parent.GetComponent<ISO_Character>().isHoldF = true;
                            hit2[i].gameObject.transform.parent.parent.GetComponent<ISO_Character>().isHoldReady = false;
                            currchar = hit2[i].gameObject.transform.parent.parent.gameObject;
                            StartCoroutine(LerpTime(gameObject, transform.position, hit2[i].transform.position));
                            // Parenting makes the item move with the character, and an occupied
                            // zone (childCount > 0) rejects other items.
                            this.transform.SetParent(hit2[i].transform);
                            isHeldFront = true;
                            break;
                        }
                    }
                }
                else if (hit2[i].gameObject.tag == "backhold")
                {
                    if (gameObject.tag == "furniture")
                    {
                        isfallok = false;
                    }
                    if (gameObject.tag == "furniture" || gameObject.tag == "drinking")
                    {
                        

                        if (hit2[i].GetComponent<ISO_HoldReady>().BReady && hit2[i].transform.childCount == 0)
                        {
                            hit2[i].gameObject.transform.parent.parent.GetComponent<ISO_Character>().BackHandObj = this.gameObject;
                            hit2[i].gameObject.transform.parent.parent.GetComponent<ISO_Character>().isHoldB = true;
                            hit2[i].gameObject.transform.parent.parent.GetComponent<ISO_Character>().isHoldReady = false;
                            currchar = hit2[i].gameObject.transform.parent.parent.gameObject;
                            StartCoroutine(LerpTime(gameObject, transform.position, hit2[i].gameObject.transform.position));
                            this.transform.SetParent(hit2[i].transform);
                            isHeldBack = true;
                            break;
                        }
                    }
                }

            }

            //box collider 2d hit check
           for(int i =0;i<hits.Length;i++)
            {
                // Released over a wall within 0.1 units below: fall, unless a hold zone cleared
                // isfallok on this release.
                for(int k = 0;k<walls.Length;k++)
                {
                    if (hits[i].collider.gameObject== walls[k])
                    {
                        if(isfallok)
                        {
                            isFall = true;
                        }else if(!isfallok)
                        {
                            isfallok = true;
                        }
                    }
                }
            }

           
            
            //offset holder returned to zero
            touchoffset = 0;
        }        
    }

    //draging pointer
    public void OnDrag(PointerEventData pointerEventData)
    {
        if (pointerEventData.pointerId == pointID)
        {
            dragPos = pointerEventData.position;
        }
    }

    /// <summary>
    /// Falling stops when the item meets any floor trigger.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D col)
    {
        for(int i=0;i<floors.Length;i++)
        {
            if(isFall && col.gameObject==floors[i])
            {
                isFall = false;
            }
        }
    }

    /// <summary>
    /// Moves in 10 steps of 0.1, about 0.1 s total, then sets the item on End.
    /// </summary>
    IEnumerator LerpTime(GameObject obj,Vector3 Start,Vector3 End)
    {
        float time = 0;
        do
        {
            obj.transform.position = Vector3.Lerp(Start, End, time);
            time += 0.1f;
            yield return new WaitForSeconds(0.01f);
        

        } while (time < 1);
        obj.transform.position = End;
        yield return null;
    }

    void Update()
    {
        // Each frame covers 30% of a 1-unit drop, so the item keeps sinking until a floor trigger
        // clears isFall.
        if(isFall) //falling
        {
            transform.position = Vector3.Lerp(transform.position,
                new Vector3(transform.position.x,transform.position.y-1, transform.position.z),
                0.3f);
        }

        if (isClicked) //drag
        {
            //default z depth is set as the topmost object
            if (!istouchingset)
            { 
                sto.SetZValueBasedOnY();
            }

            //touch offset plus
            Vector3 curScreenPoint = new Vector3(dragPos.x,
                dragPos.y + touchoffset,
                ZValue);

            //setz value
            Vector3 curPosition = new Vector3(Camera.main.ScreenToWorldPoint(curScreenPoint).x + offset.x,
                Camera.main.ScreenToWorldPoint(curScreenPoint).y + offset.y,
                ZValue);

            //getting previous pos
            previouspos = transform.position;

            //setting z value
            transform.position = new Vector3(transform.position.x, transform.position.y, ZValue);

            // Eases 30% toward the target each frame rather than snapping, for a trailing feel.
            transform.position = Vector3.Lerp(transform.position,
                                    curPosition, 0.3f); //drag

            //checking outside collider
            if (OutsideBoundary.GetComponent<PolygonCollider2D>().OverlapPoint
                (transform.position))
            {
                transform.position = previouspos;
            }
        }
    }
}
