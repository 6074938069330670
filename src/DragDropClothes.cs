/*
 * Lets one pointer drag a clothing object and, on release, dresses a character under it or makes
 * it drop when it was let go over a wall. OnPointerDown claims the object by storing the pointer
 * id, registers that id with GameManager and records the grab offset. OnDrag only updates dragPos
 * for that pointer, and Update moves the object toward that point each frame. OnPointerUp frees
 * the pointer and raycasts downward. It may set isFall, which Update turns into a downward slide
 * until OnTriggerEnter2D meets one of the floors.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DragDropClothes : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler {
    public bool                 isClicked;
    private bool                isFall;

    public Vector3              screenPoint;
    public Vector3              dragPos;
    public Vector3              offset;
    public Vector3              previouspos  = new Vector3(0, 0, 0);
    public GameObject[]         walls;
    public GameObject[]         floors;
    public GameObject           outside;

    public GameObject           maincam;

    private string              origlayer;

    public AudioClip placedown;
    private string              draglayer    = "dragged";

    /// <summary>
    /// -999 means no pointer owns the object, and any other value is the id of the touch dragging
    /// it. This means a second finger cannot take the object over while it is being dragged.
    /// </summary>
    private int                 pointID      = -999;

    void Start() {
        // Found by name at start, so any inspector value is replaced. Update needs this object as
        // soon as a drag begins.
        outside         = GameObject.Find("OutsideBoundary");
        previouspos     = new Vector3(0, 0, 0);
    }

    public void OnPointerDown(PointerEventData pointerEventData) {
        if (pointID == -999) {
            isFall = false;
            GetComponent<ZOrder>().startZOrder();

            maincam.GetComponent<CamManager>().GetObj(gameObject);

            pointID     = pointerEventData.pointerId;
            dragPos     = pointerEventData.position;
            screenPoint = Camera.main.WorldToScreenPoint(transform.position);

            // World-space distance from the touch to the object's pivot at grab time. Update adds
            // it back so the object keeps its place under the finger instead of snapping its pivot
            // to it.
            offset = transform.position - Camera.main.ScreenToWorldPoint(new Vector3(dragPos.x, dragPos.y, 0));

            isClicked = true;

            GameObject.Find("GameManager").GetComponent<GameManager>().addPoint(pointID);
        }
    }

    public void OnPointerUp(PointerEventData pointerEventData) {
        if (pointID == pointerEventData.pointerId) {
            GetComponent<AudioSource>().clip = placedown;
            GetComponent<AudioSource>().Play();

            GameObject.Find("GameManager").GetComponent<GameManager>().removePoint(pointID);

            pointID     = -999;
            isClicked   = false;

            GetComponent<ZOrder>().SetZOrder();

            // Ray of length 0.1 straight down from the object's position. Every collider it
            // crosses is handled, so one release can dress a character and also start a fall.
            RaycastHit2D[] hits = Physics2D.RaycastAll(transform.position, -Vector2.up, 0.1f);
            for (int i = 0; i < hits.Length; i++) {
                if (hits[i].collider != null) {
                    if (hits[i].collider.gameObject.tag == "character") {
                        hits[i].collider.gameObject.GetComponent<DragDrop>().WearClothes(gameObject);
                        Stub.LogEvent("Clothes_Drop", new[] { "Character_Name", hits[i].collider.gameObject.name, "Cloth_Name", gameObject.name });
                    }
                    else
                    {
                        // Any other non-null hit logs a drop without a character name, so one
                        // release over several colliders logs one event per collider.
                        Stub.LogEvent("Clothes_Drop", new[] { "Cloth_Name", gameObject.name });
                    }
                }

                // A hit on any object listed in walls starts the fall that Update performs.
                for (int j = 0; j < walls.Length; j++) {
                    if (hits[i].collider.gameObject == walls[j]) {
                        isFall = true;
                    }
                }
            }
        }
    }

    public void OnDrag(PointerEventData pointerEventData) {
        if (pointerEventData.pointerId == pointID) {
            dragPos = pointerEventData.position;
        }
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        // A fall ends only when the entered trigger is one of floors. Contacts while not falling
        // change nothing.
        for (int j = 0; j < floors.Length; j++)
        {
            if (isFall)
            {
                if (col.gameObject == floors[j])
                {
                    isFall = false;
                }
            }
        }
    }

    private void Update() {
        if (isFall) {
            // Each frame moves 30% of the way toward a point one unit lower, which is 0.3 units
            // per frame. The fall speed therefore follows the frame rate.
            transform.position = Vector3.Lerp(transform.position, new Vector3(transform.position.x, transform.position.y - 1f, transform.position.z), 0.3f);
        }

        if (isClicked) {
            // The target is the touch raised 120 pixels so the object shows above the finger. It
            // is placed at the near clip plane depth before conversion to world space.
            Vector3 pos                                     = new Vector3(dragPos.x, dragPos.y + 120f, Camera.main.nearClipPlane);
            Vector3 worldPos                                = Camera.main.ScreenToWorldPoint(pos) + offset;

            previouspos                                     = transform.position;

            transform.position                              = Vector3.Lerp(transform.position, worldPos, 0.3f);
            
            // A step that lands inside the OutsideBoundary polygon is undone, leaving the object
            // where it was at the start of this frame.
            if (outside.GetComponent<PolygonCollider2D>().OverlapPoint(transform.position)) {
                transform.position                          = previouspos;
            }
        }
    }

}
