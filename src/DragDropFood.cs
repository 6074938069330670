/*
 * Drags a food item with one pointer and, on release, decides where it ends up: eaten at a mouth,
 * thrown in a bin, placed in a dispenser, put in a character's front or back hand, or dropped to
 * fall from a wall to a floor. Pointer down claims the pointer and frees the item from any hand
 * holding it. It then starts addoffset, which after timedel lifts the drag point 120 pixels above
 * the finger. Update follows dragPos while the item is clicked and slides it down while isFall is
 * set. Pointer up resolves the drop in a fixed order: first downward raycast targets, then
 * overlapping hand triggers if nothing took the item, then walls.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class DragDropFood : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler {
    public GameObject[]         walls;
    public GameObject[]         floors;

    /// <summary>
    /// Buffer for OverlapCollider on release. With ten slots, overlaps past the tenth are not seen.
    /// </summary>
    public  Collider2D[]        hit2            = new Collider2D[10];
    public ContactFilter2D      cf              = new ContactFilter2D();

    public bool                 isClicked;
    private bool                isFall;
    private bool                isHeldFront;
    private bool                isHeldBack;

    public  Vector3             previouspos     = new Vector3(0, 0, 0);
    private string              draglayer       = "dragged";
    public  Vector3             screenPoint;
    public  Vector3             dragPos;
    public  Vector3             offset;
    private bool                isTaken;
    private bool                isHeld;

    /// <summary>
    /// -999 means no pointer owns the item. Otherwise it holds the id of the touch dragging it, and
    /// other pointers are ignored.
    /// </summary>
    private int                 pointID         = -999;

    public GameObject           outside;

    public GameObject           maincam;

    public bool                 canEat          = true;
    public bool                 trashtime       = true;
    public GameObject           eatinganim;
    public GameObject           trashinganim;

    private GameObject          currchar;

    private string              origlayer;
    /// <summary>
    /// Vertical screen lift added to dragPos in Update. It is 0 at grab and on release, and 120
    /// once addoffset has run.
    /// </summary>
    private float               touchoffset;

    private int                 initcount;
    private Vector2             initpos;

    /// <summary>
    /// Delay before the lift applies. It is 0 without hasState and 0.25 s with it, and is set again
    /// on each pointer down.
    /// </summary>
    private float               timedel         = 0.25f;

    private Coroutine           tempcor;

    public bool                 hasState;

    public AudioClip placedown;
    public bool                 hasSound;

    void Start() {
        outside = GameObject.Find("OutsideBoundary");
        previouspos = new Vector3(0, 0, 0);
    }

    /// <summary>
    /// Runs after the item is eaten. After 1.5 s it hides the mouth's animation object and destroys
    /// this item, which was already hidden and made non-collidable at the drop.
    /// </summary>
    IEnumerator turnoffanim(GameObject a) {
        yield return new WaitForSeconds(1.5f);
        a.SetActive(false);
        Destroy(gameObject);
    }

    IEnumerator addoffset() {
        yield return new WaitForSeconds(timedel);
        touchoffset = 120f;
    }

    /// <summary>
    /// Set on each release and cleared when the drop was handled by a mouth, bin, dispenser or hand,
    /// so that drop does not start a fall.
    /// </summary>
    bool isfallok = true;

    public void OnPointerDown(PointerEventData pointerEventData) {
        if (pointID == -999)
        {

            isFall = false;

            // Picking up an item that sits in a hand unparents it and clears that hand's hold flag
            // on the character stored in currchar when the item was placed.
            if (isHeldFront)
            {
                isHeldFront = false;
                transform.SetParent(null);
                currchar.GetComponent<DragDrop>().isHoldF = false;
            }

            if (isHeldBack)
            {
                isHeldBack = false;
                transform.SetParent(null);
                currchar.GetComponent<DragDrop>().isHoldB = false;
            }

            // Frame count and position at grab, compared on release to tell a quick tap from a
            // drag.
            initcount = Time.frameCount;
            initpos = pointerEventData.position;

            GetComponent<ZOrder>().startZOrder();

            maincam.GetComponent<CamManager>().GetObj(gameObject);

            pointID     = pointerEventData.pointerId;
            dragPos     = pointerEventData.position;
            screenPoint = Camera.main.WorldToScreenPoint(transform.position);

            offset = transform.position - Camera.main.ScreenToWorldPoint(new Vector3(dragPos.x, dragPos.y, 0));

            isClicked = true;

            if (!hasState)
            {
                // With no delay, addoffset applies the lift at its first resume rather than after
                // a quarter second.
                timedel = 0;
            }
            else if (hasState)
            {
                timedel = 0.25f;
            }

            tempcor = StartCoroutine(addoffset());

            GameObject.Find("GameManager").GetComponent<GameManager>().addPoint(pointID);
        }
    }

    public void OnPointerUp(PointerEventData pointerEventData) {
        if (pointID == pointerEventData.pointerId) {

            // Tap test: the elapsed frames are multiplied by the current frame's deltaTime to
            // estimate how long the item was held, and the pointer must have moved less than 15
            // pixels. For example, 10 frames at 0.016 s gives 0.16 s, so a release within 15 px
            // counts as a tap: it stops the pending lift and logs nothing. Any other release logs
            // Item_Drop.
            if ((Time.frameCount - initcount) * Time.deltaTime < 0.25f && Vector2.Distance(pointerEventData.position, initpos) < 15f)
            {
                if (tempcor != null)
                {
                    StopCoroutine(tempcor);
                }
            }
            else
            {
                Stub.LogEvent("Item_Drop", new[] { "Item_Name", gameObject.name });
            }

            // The placedown clip plays only when hasSound is false.
            if (!hasSound)
            {
                GetComponent<AudioSource>().clip = placedown;
                GetComponent<AudioSource>().Play();
            }

            // A lift still pending after a quick drag must not fire after the release.
            StopCoroutine(tempcor);
            touchoffset = 0;

            GameObject.Find("GameManager").GetComponent<GameManager>().removePoint(pointID);

            pointID     = -999;
            isClicked   = false;

            GetComponent<ZOrder>().SetZOrder();

            isfallok = true;
            // isfallok is set true before the scan, so only this release's targets can block a
            // fall. Each collider within 0.1 units below the item is checked against the mouth,
            // bin and dispenser tags.
            RaycastHit2D[] hits = Physics2D.RaycastAll(transform.position, -Vector2.up, 0.1f);
            for (int i = 0; i < hits.Length; i++) {
                if (hits[i].collider.gameObject.tag == "moutheat") {
                    // With canEat false, a mouth hit does nothing and the item is handled like any
                    // other drop.
                    if (canEat) {
                        isfallok = false;
                        isTaken = true;
                        // Lowers the count on the Spawner that WhoAmI.SpawnParent points to,
                        // because this item is leaving play.
                        GetComponent<WhoAmI>().SpawnParent.GetComponent<Spawner>().count--;

                        // The mouth's first child is its eating animation. It is shown here and
                        // turned off again by turnoffanim.
                        eatinganim = hits[i].collider.gameObject.transform.GetChild(0).gameObject;
                        eatinganim.SetActive(true);

                        StartCoroutine(turnoffanim(eatinganim));


                        GetComponent<SpriteRenderer>().enabled = false;
                        // The hidden item cannot be picked up and eaten a second time.
                        GetComponent<Collider2D>().enabled = false;
                    }
                }
                else if (hits[i].collider.gameObject.tag == "dustbin") {
                    // With trashtime false, a bin hit is ignored and the item can still go to a
                    // hand or fall.
                    if (trashtime) {
                        Stub.LogEvent("Item_Trashed", new[] { "Item_Name", gameObject.name, "Dustbin_Name", hits[i].collider.gameObject.name });

                        isfallok = false;
                        isTaken = true;

                        GetComponent<WhoAmI>().SpawnParent.GetComponent<Spawner>().count--;
                        trashinganim = hits[i].collider.gameObject.transform.GetChild(0).gameObject;
                        // Switching the bin's first child off and then on restarts its animation
                        // even if it was already active.
                        trashinganim.SetActive(false);
                        trashinganim.SetActive(true);
       
                        GetComponent<SpriteRenderer>().enabled = false;
                        // Destroy takes effect at the end of the frame, so the rest of this method
                        // still runs on the item.
                        Destroy(gameObject);
                    }
                }
                else if (hits[i].collider.gameObject.tag == "dispenser") {
                    isfallok = false;
                    isTaken = true;
                    // The dispenser takes over the item; isTaken skips the hand check below for
                    // this drop.
                    hits[i].collider.gameObject.GetComponent<DispenseFluid>().PlaceInMe(gameObject);
                }
            }
            // Triggers must be included because the hand areas are found by this overlap test, not
            // by the raycast.
            cf.useTriggers = true;
            hit2 = new Collider2D[10];

            Collider2D col = GetComponent<Collider2D>();
            int amt = col.OverlapCollider(cf, hit2);

            // Hands are tried only when no mouth, bin or dispenser took the item in this release.
            if (!isTaken) {
                for (int q = 0; q < amt; q++) {
                    // Any overlap with a front-hand trigger blocks the fall, even when that hand
                    // cannot take the item. The item is only placed when HoldReadyOnEnter reports
                    // FReady and the hand has no child yet.
                    if (hit2[q].gameObject.tag == "fronthold") {
                        isfallok = false;

                        if (hit2[q].GetComponent<HoldReadyOnEnter>().FReady && hit2[q].transform.childCount == 0) {
                            // The character's DragDrop is two levels above the hand trigger. It
                            // records this item as its front hand object and stops being
                            // hold-ready.
                            hit2[q].gameObject.transform.parent.transform.parent.GetComponent<DragDrop>().FrontHandObj = gameObject;
                            hit2[q].gameObject.transform.parent.transform.parent.GetComponent<DragDrop>().isHoldF      = true;
                            hit2[q].gameObject.transform.parent.transform.parent.GetComponent<DragDrop>().isHoldReady  = false;
                            currchar = hit2[q].gameObject.transform.parent.transform.parent.gameObject;
                            // The item is parented to the hand at once while LerpTime animates it
                            // into place. The break keeps it in the first hand that accepts it.
                            StartCoroutine(LerpTime(gameObject, transform.position, hit2[q].transform.position));
                            transform.SetParent(hit2[q].transform);
                            isHeldFront = true;
                            break;
                        }
                    }
                    else if (hit2[q].gameObject.tag == "backhold") {
                        isfallok = false;

                        if (hit2[q].GetComponent<HoldReadyOnEnter>().BReady && hit2[q].transform.childCount == 0) {
                            hit2[q].gameObject.transform.parent.transform.parent.GetComponent<DragDrop>().BackHandObj = gameObject;
                            hit2[q].gameObject.transform.parent.transform.parent.GetComponent<DragDrop>().isHoldB      = true;
                            hit2[q].gameObject.transform.parent.transform.parent.GetComponent<DragDrop>().isHoldReady  = false;
                            currchar = hit2[q].gameObject.transform.parent.transform.parent.gameObject;
                            StartCoroutine(LerpTime(gameObject, transform.position, hit2[q].gameObject.transform.position));
                            transform.SetParent(hit2[q].transform);
                            isHeldBack = true;
                            break;
                        }
                    }
                }
            }
            else{
                // Clears the flag so the next release does not skip the hand check.
                isTaken = false;
            }

            // A wall under the item starts a fall only if isfallok is still true. Otherwise
            // isfallok is reset to true. For example, an item put into a hand over a wall does not
            // fall.
            for (int i = 0; i < hits.Length; i++) {
                for (int j = 0; j < walls.Length; j++) {
                    if (hits[i].collider.gameObject == walls[j]) {
                        if (isfallok) {
                            isFall = true;

                        } else if(!isfallok) {
                            isfallok = true;
                        }
                    }
                }
            }
            // Clears the lift again so a new grab starts with the item directly under the finger.
            touchoffset = 0f;
        }
    }

    public void OnDrag(PointerEventData pointerEventData) {
        if (pointerEventData.pointerId == pointID) {
            dragPos = pointerEventData.position;
        }
    }
    /// <summary>
    /// Moves the item to the hand in 10 steps of 0.1, about 0.01 s apart, and then onto End.
    /// </summary>
    IEnumerator LerpTime(GameObject obj, Vector3 Start, Vector3 End) {
        float time = 0;
        do {
            obj.transform.position = Vector3.Lerp(Start, End, time);
            time += 0.1f;
            yield return new WaitForSeconds(0.01f);
        } while (time < 1);
        // The final assignment places the item exactly on End, whatever value time reached in the
        // loop.
        obj.transform.position = End;
        yield return null;
    }

    void OnTriggerEnter2D(Collider2D col) {
        for (int j = 0; j < floors.Length; j++) {
            // A fall ends only when the entered trigger is one of floors.
            if (isFall) {
                if (col.gameObject == floors[j]) {
                    isFall = false;
                }
            }
        }
    }

    void Update()
    {

        if (isFall)
        {
            // 30% of a one-unit drop, which is 0.3 units per frame, until a floor trigger clears
            // isFall.
            transform.position = Vector3.Lerp(transform.position, new Vector3(transform.position.x, transform.position.y - 1f, transform.position.z), 0.3f);
        }

        // The drag also needs a main camera. While Camera.main is missing, the item stays where it
        // is.
        if (isClicked && Camera.main)
        {
            // touchoffset takes the place of a fixed lift, so the item stays under the finger
            // until addoffset fires.
            Vector3 pos                             = new Vector3(dragPos.x, dragPos.y + touchoffset, Camera.main.nearClipPlane);
            Vector3 worldPos                        = Camera.main.ScreenToWorldPoint(pos) + offset;

            previouspos                             = transform.position;

            transform.position                      = Vector3.Lerp(transform.position, worldPos, 0.3f);

            // A step that lands inside the OutsideBoundary polygon is reverted to the position
            // from the start of this frame.
            if (outside.GetComponent<PolygonCollider2D>().OverlapPoint(transform.position)) {
                transform.position                  = previouspos;
            }
        }
    }
}
