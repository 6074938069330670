/*
 * Drags an item with one pointer and, on release, may put it into a character's front or back hand
 * or make it fall from a wall to a floor. pointID tracks which pointer owns the item, and currchar
 * together with isHeldFront and isHeldBack tracks the hand holding it. Pointer down frees the item
 * from its hand and schedules the 120-pixel lift through addoffset. Update follows the pointer and
 * performs falls. Release checks overlapping hand triggers first and walls second. Only items
 * tagged furniture or drinking can enter a hand, and only furniture is kept from falling by
 * touching a hand.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class DragDropItemsNonHold : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler {
    public GameObject[]         walls;
    public GameObject[]         floors;

    /// <summary>
    /// Overlap buffer filled on each release. Only the first ten overlapping colliders are
    /// examined.
    /// </summary>
    public  Collider2D[]        hit2            = new Collider2D[10];
    public  ContactFilter2D     cf              = new ContactFilter2D();


    public bool isClicked;
    private string              draglayer       = "dragged";
    public bool                 isFall          = false;
    /// <summary>
    /// Public, but set to true at each release before the hand check reads or clears it.
    /// </summary>
    public bool                 isfallok        = true;
    private bool                isHeldFront;
    private bool                isHeldBack;

    public Vector3              screenPoint;
    public Vector3              dragPos;
    public Vector3              offset;
    public Vector3              previouspos     = new Vector3(0, 0, 0);
    public GameObject           outside;

    public GameObject           maincam;

    private string              origlayer;

    private GameObject          currchar;

    private float               touchoffset;

    private int                 initcount;
    private Vector2             initpos;

    /// <summary>
    /// Lift delay: 0 without hasState and 0.25 s with it, chosen on each pointer down.
    /// </summary>
    private float               timedel         = 0.25f;

    private Coroutine           tempcor;

    /// <summary>
    /// -999 marks the item as free. Other values are the id of the owning pointer, so other touches
    /// are ignored.
    /// </summary>
    private int                 pointID         = -999;
    public bool                 hasState;

    public AudioClip placedown;
    public bool                 hasSound;


    void Start() {
        outside     = GameObject.Find("OutsideBoundary");
        previouspos = new Vector3(0, 0, 0);
    }

    IEnumerator addoffset() {
        yield return new WaitForSeconds(timedel);
        touchoffset = 120f;
    }

    public void OnPointerDown(PointerEventData pointerEventData) {
        if (pointID == -999) {
            isFall = false;
            // Re-grabbing an item that sits in a hand detaches it and clears the matching hold
            // flag on the character stored in currchar.
            if (isHeldFront) {
                isHeldFront = false;
                transform.SetParent(null);
                currchar.GetComponent<DragDrop>().isHoldF = false;
            }

            if (isHeldBack) {
                isHeldBack = false;
                transform.SetParent(null);
                currchar.GetComponent<DragDrop>().isHoldB = false;
            }

            initcount = Time.frameCount;
            initpos = pointerEventData.position;

            GetComponent<ZOrder>().startZOrder();

            maincam.GetComponent<CamManager>().GetObj(gameObject);

            pointID     = pointerEventData.pointerId;
            dragPos     = pointerEventData.position;
            screenPoint = Camera.main.WorldToScreenPoint(transform.position);

            offset      = transform.position - Camera.main.ScreenToWorldPoint(new Vector3(dragPos.x, dragPos.y, 0));

            isClicked   = true;

            if (!hasState) {
                timedel = 0;
            } else if (hasState) {
                timedel = 0.25f;
            }
            
            // The handle is kept so that a release can stop the lift before it fires.
            tempcor = StartCoroutine(addoffset());

            GameObject.Find("GameManager").GetComponent<GameManager>().addPoint(pointID);
        }
    }

    public void OnPointerUp(PointerEventData pointerEventData) {
        if (pointID == pointerEventData.pointerId) {
            // Tap test on the estimated hold time (elapsed frames times the current deltaTime) and
            // on the pointer's travel. For example, 30 frames at 0.02 s gives 0.6 s, which is not
            // a tap, so Item_Drop is logged. A short release within 15 px only stops the pending
            // lift.
            if ((Time.frameCount - initcount) * Time.deltaTime < 0.25f && Vector2.Distance(pointerEventData.position, initpos) < 15f) {
                if (tempcor != null) {
                    StopCoroutine(tempcor);
                }
            }
            else
            {
                Stub.LogEvent("Item_Drop", new[] { "Item_Name", gameObject.name });
            }

            if (!hasSound) {
                // Sound plays only if an AudioSource is attached.
                if (GetComponent<AudioSource>()) {
                    GetComponent<AudioSource>().clip = placedown;
                    GetComponent<AudioSource>().Play();
                }
            }

            // A lift still pending after a quick drag must not fire after the release.
            StopCoroutine(tempcor);
            touchoffset = 0f;

            GameObject.Find("GameManager").GetComponent<GameManager>().removePoint(pointID);

            pointID     = -999;
            isClicked   = false;

            GetComponent<ZOrder>().SetZOrder();
            
            // The downward ray is taken now but read only by the wall check at the end.
            RaycastHit2D[] hits = Physics2D.RaycastAll(transform.position, -Vector2.up, 0.1f);
            isfallok = true;

            cf.useTriggers = true;
            hit2 = new Collider2D[10];

            Collider2D col = GetComponent<Collider2D>();
            int amt = col.OverlapCollider(cf, hit2);

            for (int q = 0; q < amt; q++) {
                if (hit2[q].gameObject.tag == "fronthold") {
                    if (gameObject.tag == "furniture") {
                        // A furniture item over a hand collider clears isfallok, so the wall check
                        // below starts no fall.
                        isfallok = false;
                    }

                    // Drinking items can enter a ready, empty hand, but because only furniture
                    // clears isfallok, a drinking item released over a wall still starts a fall.
                    if (gameObject.tag == "furniture" || gameObject.tag == "drinking") {
                        if (hit2[q].GetComponent<HoldReadyOnEnter>().FReady && hit2[q].transform.childCount == 0) {
                            // The character's DragDrop is two parents above the hand trigger. It
                            // stores this item as its front hand object and leaves the hold-ready
                            // state.
                            hit2[q].gameObject.transform.parent.transform.parent.GetComponent<DragDrop>().FrontHandObj = gameObject;
                            hit2[q].gameObject.transform.parent.transform.parent.GetComponent<DragDrop>().isHoldF = true;
                            hit2[q].gameObject.transform.parent.transform.parent.GetComponent<DragDrop>().isHoldReady = false;
                            currchar = hit2[q].gameObject.transform.parent.transform.parent.gameObject;
                            // Parenting is immediate while LerpTime moves the item. The break
                            // keeps the first hand that accepts it.
                            StartCoroutine(LerpTime(gameObject, transform.position, hit2[q].transform.position));
                            transform.SetParent(hit2[q].transform);
                            isHeldFront = true;
                            break;
                        }

                    }

                    
                }
                else if (hit2[q].gameObject.tag == "backhold") {
                    // Same rule as the front hand: a furniture item touching a back hand cannot
                    // start a fall.
                    if (gameObject.tag == "furniture") {
                        isfallok = false;
                    }

                    if (gameObject.tag == "furniture" || gameObject.tag == "drinking") {
                        if (hit2[q].GetComponent<HoldReadyOnEnter>().BReady && hit2[q].transform.childCount == 0) {
                            hit2[q].gameObject.transform.parent.transform.parent.GetComponent<DragDrop>().BackHandObj = gameObject;
                            hit2[q].gameObject.transform.parent.transform.parent.GetComponent<DragDrop>().isHoldB = true;
                            hit2[q].gameObject.transform.parent.transform.parent.GetComponent<DragDrop>().isHoldReady = false;
                            currchar = hit2[q].gameObject.transform.parent.transform.parent.gameObject;
                            StartCoroutine(LerpTime(gameObject, transform.position, hit2[q].gameObject.transform.position));
                            transform.SetParent(hit2[q].transform);
                            isHeldBack = true;
                            break;
                        }
                    }
                }
            }
            // The wall check runs after the hand check, so it reads this release's isfallok.
            for (int i = 0; i < hits.Length; i++) {
                for (int j = 0; j < walls.Length; j++) {
                    if (hits[i].collider.gameObject == walls[j]) {
                        if (isfallok) {
                            isFall = true;

                        }
                        else if (!isfallok) {
                            // A fall blocked by a hand resets isfallok here instead of setting
                            // isFall.
                            isfallok = true;
                        }
                    }
                }
            }
            // Clears the lift so the next grab starts with the item directly under the finger.
            touchoffset = 0f;
        }
    }

    public void OnDrag(PointerEventData pointerEventData) {
        if (pointerEventData.pointerId == pointID) {
            dragPos = pointerEventData.position;
        }
    }

    void OnTriggerEnter2D(Collider2D col) {
        for (int j = 0; j < floors.Length; j++) {
            // Only entering one of floors ends a fall, and only while a fall is in progress.
            if (isFall) {
                if (col.gameObject == floors[j]) {
                    isFall = false;
                }
            }
        }
    }

    /// <summary>
    /// Moves the item in 10 steps, then sets it on the hand's position.
    /// </summary>
    IEnumerator LerpTime(GameObject obj, Vector3 Start, Vector3 End) {
        // time runs 0, 0.1, 0.2 and so on, about 0.01 s apart. The final assignment places the
        // item exactly on End.
        float time = 0;
        do {
            obj.transform.position = Vector3.Lerp(Start, End, time);
            time += 0.1f;
            yield return new WaitForSeconds(0.01f);
        } while (time < 1);
        obj.transform.position = End;
        yield return null;
    }

    void Update() {
        if (isFall) {
            // Moves 0.3 units down per frame while falling, so the speed follows the frame rate.
            transform.position = Vector3.Lerp(transform.position, new Vector3(transform.position.x, transform.position.y - 1f, transform.position.z), 0.3f);
        }

        if (isClicked) {
            // touchoffset is 0 until addoffset fires, then 120, which raises the item above the
            // finger.
            Vector3 pos                             = new Vector3(dragPos.x, dragPos.y + touchoffset, Camera.main.nearClipPlane);
            Vector3 worldPos                        = Camera.main.ScreenToWorldPoint(pos) + offset;

            previouspos                             = transform.position;

            transform.position                      = Vector3.Lerp(transform.position, worldPos, 0.3f);

            // A step that lands inside the OutsideBoundary polygon is undone, so the item cannot
            // be dragged into that area.
            if (outside.GetComponent<PolygonCollider2D>().OverlapPoint(transform.position)) {
                transform.position                  = previouspos;
            }
        }
    }
}
