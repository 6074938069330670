/*
 * Makes a food item draggable by one pointer at a time and settles it where it ends up on release.
 * A press claims the item, takes it out of any character's hand and starts a coroutine that later
 * lifts the drag target above the pointer. Update then eases the item toward that target and keeps
 * it out of the outside boundary. On release, a mouth under the item eats it, a dustbin trashes it
 * and a dispenser takes it; otherwise an empty, ready hand zone attaches it to a character.
 * isTaken and isfallok carry these outcomes to the wall check, which decides whether the item
 * falls.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class ISO_Food : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler
{
    [HideInInspector]
    private string draglayer = "dragged";
    [HideInInspector]
    public GameObject GlobalObjects;
    [HideInInspector]
    public GameObject detector;
    [HideInInspector]
    public GameObject zspace;
    [HideInInspector]
    public GameObject[] walls;
    [HideInInspector]
    public GameObject[] floors;
    [HideInInspector]
    public bool isClicked;
    private bool isFall;
    public bool canEat = true;
    public bool canTrash = true;
    private bool isHeldFront;
    private bool isHeldBack;
    [HideInInspector]
    public Vector3 previouspos;
    [HideInInspector]
    public Vector3 screenPoint;
    [HideInInspector]
    public Vector3 dragPos;
    [HideInInspector]
    public Vector3 offset;
    private bool isTaken;
    private bool isHeld;
    [HideInInspector]
    public bool istouchingset;
    private SetTheOrder sto;
    [HideInInspector]
    public GameObject OutsideBoundary;
    [HideInInspector]
    public GameObject maincam;
    [HideInInspector]
    private GameObject currchar;
    [HideInInspector]
    public GameObject eatinganim;
    [HideInInspector]
    public GameObject trashinganim;
    [HideInInspector]
    private string origlayer;
    [HideInInspector]
    private float timedel = 0.25f;
    private float touchoffset;
    private int initcount;
    private Vector2 initpos;
    private Coroutine tempcor;
    /// <summary>
    /// The value -999 means no pointer holds the item. Input from any other pointer id is ignored
    /// while one is stored.
    /// </summary>
    private int pointID = -999;

    public bool hasState;
    [HideInInspector]
    private bool isfallok = true;
    [HideInInspector]
    public Collider2D[] hit2 = new Collider2D[10];
    [HideInInspector]
    public ContactFilter2D cf = new ContactFilter2D();

    public AudioClip placedown;
    /// <summary>
    /// Shared references come from the GlobalObjects scene object. The Detector and Z_Space
    /// children are found here, and the pointer handlers switch them on and off later.
    /// </summary>
    void Start()
    {
        GlobalObjects = GameObject.Find("GlobalObjects");

        OutsideBoundary = GlobalObjects.GetComponent<GlobalObjects>().OutsideBoundary;
        maincam = GlobalObjects.GetComponent<GlobalObjects>().maincam;
        walls = GlobalObjects.GetComponent<GlobalObjects>().walls;
        sto = this.GetComponent<SetTheOrder>();
        floors = GlobalObjects.GetComponent<GlobalObjects>().floors;
        eatinganim = GlobalObjects.GetComponent<GlobalObjects>().eatinganim;
        GetZDetection();
        previouspos = new Vector3(0, 0, 0);
    }


    /// <summary>
    /// Scans only direct children by exact name. With duplicate names the last match wins, and a
    /// missing child leaves the field as it was.
    /// </summary>
    private void GetZDetection()
    {
        for (int i = 0; i < this.transform.childCount; i++)
        {
            if (this.transform.GetChild(i).gameObject.name == "Detector") { detector = this.transform.GetChild(i).gameObject; }
            if (this.transform.GetChild(i).gameObject.name == "Z_Space") { zspace = this.transform.GetChild(i).gameObject; }
        }
    }


    /// <summary>
    /// Hides the eating animation and destroys the item 1.5 seconds after it is eaten. Until then
    /// the item stays in the scene, hidden and without a collider.
    /// </summary>
    IEnumerator turnoffanim(GameObject a)
    {
        yield return new WaitForSeconds(1.5f);
        a.SetActive(false);
        Destroy(this.gameObject);
    }

    /// <summary>
    /// Raises the drag target 120 pixels above the pointer once timedel has passed. OnPointerUp
    /// stops this coroutine and sets the offset back to zero.
    /// </summary>
    IEnumerator addoffset()
    {
        yield return new WaitForSeconds(timedel);
        touchoffset = 120;
    }

    public void OnPointerDown(PointerEventData pointerEventData)
    {
        if (pointID == -999)
        {
            isFall = false;
            detector.SetActive(false);
            zspace.SetActive(true);
            // Taking the item out of a hand unparents it and clears that hand's hold flag on the
            // character stored in currchar when the item was attached.
            if (isHeldFront)
            {
                isHeldFront = false;
                this.transform.SetParent(null);
                currchar.GetComponent<ISO_Character>().isHoldF = false;
            }
            if (isHeldBack)
            {
                isHeldBack = false;
                this.transform.SetParent(null);
                currchar.GetComponent<ISO_Character>().isHoldB = false;
            }
            // The frame and position at press time let OnPointerUp tell a tap from a drag.
            initcount = Time.frameCount;
            initpos = pointerEventData.position;
            this.GetComponent<ZOrder>().startZOrder();
            maincam.GetComponent<CamManager>().GetObj(this.gameObject);
            pointID = pointerEventData.pointerId;
            dragPos = pointerEventData.position;
            screenPoint = Camera.main.WorldToScreenPoint(this.transform.position);

            offset = this.transform.position - Camera.main.ScreenToWorldPoint(new Vector3(dragPos.x, dragPos.y, 0));

            isClicked = true;
            // Items with hasState get the lift after 0.25 s and others with no delay. A quick tap
            // on a stateful item therefore never lifts it.
            if (!hasState)
            {
                timedel = 0f;
            }
            else if (hasState)
            {
                timedel = 0.25f;
            }
            tempcor = StartCoroutine(addoffset());
            GameObject.Find("GameManager").GetComponent<GameManager>().addPoint(pointID);
        }
    }

    public void OnPointerUp(PointerEventData pointerEventData)
    {
        if (pointID == pointerEventData.pointerId)
        {
            detector.SetActive(true);
            zspace.SetActive(false);
            // Elapsed time is estimated as frames since the press times this frame's deltaTime.
            // For example, 12 frames at 0.016 s give 0.192 s; with under 15 pixels of movement
            // that counts as a tap and stops the pending lift. Anything longer or farther is
            // logged as a drop.
            if ((Time.frameCount - initcount) * Time.deltaTime < 0.25f && Vector2.Distance(pointerEventData.position, initpos) < 15)
            {
                if(tempcor!=null)
                StopCoroutine(tempcor);
            }
            else
            {
                Stub.LogEvent("Item_Drop", "Item_Name", this.gameObject.name);
            }
            if (placedown)
            {
                GetComponent<AudioSource>().clip = placedown;
                GetComponent<AudioSource>().Play();
            }
            // A lift still pending after a quick drag is stopped; resetting to zero also drops the
            // lift if the coroutine has already fired.
            StopCoroutine(tempcor);
            touchoffset = 0;
            
            
            GameObject.Find("GameManager").GetComponent<GameManager>().removePoint(pointID);
            pointID = -999;
            isClicked = false;
            this.GetComponent<ZOrder>().SetZOrder();
            // isfallok starts true on each release, and each branch that takes the item clears it.
            isfallok = true;
            // A 0.1-unit downward raycast from the pivot finds what the item was dropped on. Every
            // hit is checked in turn, so several branches can run in one release.
            RaycastHit2D[] hit = Physics2D.RaycastAll(this.transform.position, -Vector2.up, 0.1f);
            for (int i = 0; i < hit.Length; i++)
            {
                if (hit[i].collider.gameObject.tag == "moutheat")
                {
                    if (canEat)
                    {
                        // Eating, trashing and dispensing clear isfallok so a wall under the item
                        // does not start a fall. Setting isTaken skips the hand-hold check below.
                        isfallok = false;

                        isTaken = true;

                        
                        
                        // The spawner that made this item has its count lowered, since the item
                        // leaves play.
                        this.GetComponent<WhoAmI>().SpawnParent.GetComponent<Spawner>().count--;
                        // The mouth's first child is used as the eating animation. It is shown now
                        // and hidden again by turnoffanim.
                        eatinganim = hit[i].collider.gameObject.transform.GetChild(0).gameObject;

                        eatinganim.SetActive(true);
                        StartCoroutine(turnoffanim(eatinganim));

                        this.GetComponent<SpriteRenderer>().enabled = false;
                        // The hidden item cannot be picked up and eaten a second time.
                        this.GetComponent<Collider2D>().enabled = false;
                    }
                    
                }else if (hit[i].collider.gameObject.tag == "dustbin")
                {
                    if (canTrash)
                    {
                        Stub.LogEvent("Item_Trashed","Item_Name",this.gameObject.name, "Dustbin_Name", hit[i].collider.gameObject.name);

                        isfallok = false;

                        isTaken = true;



                        this.GetComponent<WhoAmI>().SpawnParent.GetComponent<Spawner>().count--;
                        trashinganim = hit[i].collider.gameObject.transform.GetChild(0).gameObject;
                        // Switching the dustbin animation off and then on enables it again even if
                        // it was already active.
                        trashinganim.SetActive(false);
                        trashinganim.SetActive(true);
                        this.GetComponent<SpriteRenderer>().enabled = false;

                        // Destroy takes effect at the end of the frame, so the rest of this
                        // handler still runs.
                        Destroy(this.gameObject);
                    }

                }else if (hit[i].collider.gameObject.tag == "dispenser")
                {
                    isfallok = false;

                    isTaken = true;

                    // The dispenser takes the item through PlaceInMe, and the spawner count is not
                    // changed here.
                    hit[i].collider.gameObject.GetComponent<DispenseFluid>().PlaceInMe(this.gameObject);
                }
            }

            // useTriggers lets trigger colliders count as overlaps. A fresh 10-slot array caps the
            // results at 10, and numberOfHits says how many slots are filled.
            cf.useTriggers = true;
            hit2 = new Collider2D[10];
            Collider2D unityCollider = this.GetComponent<Collider2D>();
            int numberOfHits = unityCollider.OverlapCollider(cf, hit2);
            // Only an item that nothing under it took can be put in a hand. For a taken item,
            // isTaken is just cleared for the next release.
            if (!isTaken)
            {
                for (int i = 0; i < numberOfHits; i++)
                {
                    if (hit2[i].gameObject.tag == "fronthold")
                    {
                        // Touching any hand zone blocks a wall fall, even when that hand is not
                        // ready or already holds something.
                        isfallok = false;
                        if (hit2[i].GetComponent<ISO_HoldReady>().FReady)
                        {
                            // A zone with no child takes the item, and break stops at the first
                            // such hand, so the item goes into one hand only.
                            if (hit2[i].transform.childCount == 0)
                            {
                                // The hold zone's grandparent carries the character's ISO_Character,
                                // which records what each hand holds.
                                hit2[i].gameObject.transform.parent.transform.parent.GetComponent<ISO_Character>().FrontHandObj = this.gameObject;
                                hit2[i].gameObject.transform.parent.transform.parent.GetComponent<ISO_Character>().isHoldF = true;
                                hit2[i].gameObject.transform.parent.transform.parent.GetComponent<ISO_Character>().isHoldReady = false;
                                currchar = hit2[i].gameObject.transform.parent.transform.parent.gameObject;
                                // The item is eased onto the zone and parented to it, so it then
                                // moves with the character.
                                StartCoroutine(LerpTime(this.gameObject, this.transform.position, hit2[i].transform.position));
                                this.transform.SetParent(hit2[i].transform);

                                isHeldFront = true;
                                break;
                            }
                            

                        }
                        
                    }
                    else if (hit2[i].gameObject.tag == "backhold")
                    {
                        isfallok = false;
                        if (hit2[i].GetComponent<ISO_HoldReady>().BReady)
                        {
                            if (hit2[i].transform.childCount == 0)
                            {
                                
                                hit2[i].gameObject.transform.parent.transform.parent.GetComponent<ISO_Character>().BackHandObj = this.gameObject;
                                hit2[i].gameObject.transform.parent.transform.parent.GetComponent<ISO_Character>().isHoldB = true;
                                hit2[i].gameObject.transform.parent.transform.parent.GetComponent<ISO_Character>().isHoldReady = false;
                                currchar = hit2[i].gameObject.transform.parent.transform.parent.gameObject;
                                StartCoroutine(LerpTime(this.gameObject, this.transform.position, hit2[i].gameObject.transform.position));
                                this.transform.SetParent(hit2[i].transform);

                                isHeldBack = true;
                                break;
                            }
                            

                        }
                    }
                }
            }
            else { isTaken = false; }
           
           




            for (int i = 0; i < hit.Length; i++)
            {

                for (int j = 0; j < walls.Length; j++)
                {

                    if (hit[i].collider.gameObject == walls[j])
                    {
                        // A drop that something else took starts no fall.
                        if (isfallok)
                        {
                            isFall = true;
                        }
                        else if (!isfallok)
                        {
                            isfallok = true;
                        }

                    }
                }
            }
            touchoffset = 0;
        }
       
    }

    public void OnDrag(PointerEventData pointerEventData)
    {
        if (pointerEventData.pointerId == pointID)
        {

            dragPos = pointerEventData.position;
        }
    }

    /// <summary>
    /// The positions are world positions, so parenting the item to the hand zone right after this
    /// starts does not change where it lands.
    /// </summary>
    IEnumerator LerpTime(GameObject obj, Vector3 Start, Vector3 End)
    {
        float time = 0;


        // Ten steps of 0.1 with a wait of about 0.01 s each, then the object is set on End.
        do
        {
            obj.transform.position = Vector3.Lerp(Start, End, time);

            time += 0.1f;
            yield return new WaitForSeconds(0.01f);
        } while (time < 1);
        obj.transform.position = End;



        yield return null;
    }

    /// <summary>
    /// A fall ends only when the item enters a trigger on one of the floors; other triggers are
    /// ignored.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D col)
    {
        for (int k = 0; k < floors.Length; k++)
        {
            
            if (isFall)
                if (col.gameObject == floors[k])
                {
                    isFall = false;
                }
        }
    }


    private void Update()
    {
        // Unless istouchingset is on, SetTheOrder updates the item's Z from its Y every frame.
        if (!istouchingset)
        {
            sto.SetZValueBasedOnY();
        }


        // Each falling frame the item drops 0.3 world units, as Lerp goes 30% of the way to a
        // point one unit lower.
        if (isFall)
            this.transform.position = Vector3.Lerp(this.transform.position, new Vector3(this.transform.position.x, this.transform.position.y - 1, this.transform.position.z), 0.3f);
        if (isClicked && Camera.main)
        {
            // touchoffset is either 0 or the 120-pixel lift set by addoffset.
            Vector3 curScreenPoint = new Vector3(dragPos.x, dragPos.y + touchoffset, Camera.main.nearClipPlane);
            

            Vector3 curPosition = Camera.main.ScreenToWorldPoint(curScreenPoint) + offset;
            previouspos = this.transform.position;
            // Lerp at 0.3 closes 30% of the gap each frame: a 2-unit gap becomes 1.4, then 0.98.
            this.transform.position = Vector3.Lerp(this.transform.position, curPosition, 0.3f);

            // A step that lands inside the outside boundary polygon is undone, leaving the item at
            // its previous position.
            if (OutsideBoundary.GetComponent<PolygonCollider2D>().OverlapPoint(this.transform.position))
            {
                this.transform.position = previouspos;
            }
        }
    }



   
}
