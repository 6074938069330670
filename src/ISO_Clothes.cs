/*
 * Lets one pointer at a time pick up a clothing item, drag it and drop it. A press claims the
 * item. Update then eases it each frame toward a point above the pointer and undoes any step that
 * lands inside the outside boundary. On release, a short downward raycast hands the item to any
 * character under it through WearClothes. A wall under the item starts a fall that Update applies
 * until a floor trigger is entered.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ISO_Clothes : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler
{
    public bool isClicked;
    private bool isFall;
    private string draglayer = "dragged";

    public Vector3 screenPoint;
    public Vector3 dragPos;
    public Vector3 offset;
    public Vector3 previouspos;
    public GameObject[] walls;
    public GameObject[] floors;
    public GameObject outside;
    public GameObject maincam;
    private string origlayer;
    public AudioClip placedown;
    /// <summary>
    /// The value -999 means no pointer holds the item. While another id is stored, presses, drags
    /// and releases from other pointers are ignored.
    /// </summary>
    private int pointID = -999;


    void Start()
    {
        outside = GameObject.Find("OutsideBoundary");
        previouspos = new Vector3(0, 0, 0);
    }
    public void OnPointerDown(PointerEventData pointerEventData)
    {
        
        if (pointID == -999)
        {
            isFall = false;
            this.GetComponent<ZOrder>().startZOrder();
            maincam.GetComponent<CamManager>().GetObj(this.gameObject);
            pointID = pointerEventData.pointerId;
            dragPos = pointerEventData.position;
            screenPoint = Camera.main.WorldToScreenPoint(this.transform.position);

            // This is the gap between the item and the world point under the pointer. Update adds
            // it back so the item keeps its grab point relative to the pointer instead of snapping
            // its centre onto it.
            offset = this.transform.position - Camera.main.ScreenToWorldPoint(new Vector3(dragPos.x, dragPos.y, 0));

            isClicked = true;
            GameObject.Find("GameManager").GetComponent<GameManager>().addPoint(pointID);
            

        }
        


    }

    public void OnPointerUp(PointerEventData pointerEventData)
    {

        if (pointID == pointerEventData.pointerId)
        {
            GetComponent<AudioSource>().clip = placedown;
            GetComponent<AudioSource>().Play();

            GameObject.Find("GameManager").GetComponent<GameManager>().removePoint(pointID);
            pointID = -999;
            isClicked = false;
            this.GetComponent<ZOrder>().SetZOrder();
            // Casts 0.1 world units straight down from the item's pivot and checks every collider
            // hit. A hit that is not a character logs a plain drop, so one release can log several
            // events.
            RaycastHit2D[] hit = Physics2D.RaycastAll(this.transform.position, -Vector2.up, 0.1f);
            for (int i = 0; i < hit.Length; i++)
            {
                if (hit[i].collider != null)
                {
                    if (hit[i].collider.gameObject.tag == "character")
                    {
                        hit[i].collider.gameObject.GetComponent<ISO_Character>().WearClothes(this.gameObject);
                        Stub.LogEvent("Clothes_Drop", "Character_Name", hit[i].collider.gameObject.name, "Cloth_Name", this.gameObject.name);
                    }
                    else
                    {

                        Stub.LogEvent("Clothes_Drop", "Cloth_Name", this.gameObject.name);
                    }
                }
                for (int j = 0; j < walls.Length; j++)
                {
                    if (hit[i].collider.gameObject == walls[j])
                    {
                        isFall = true;
                    }
                }
            }
        }

    }

    public void OnDrag(PointerEventData pointerEventData)
    {
        if (pointerEventData.pointerId == pointID)
        {

            dragPos = pointerEventData.position;
        }
    }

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
        // Lerp toward one unit lower at 0.3 moves the item down 0.3 world units every frame, e.g.
        // y 2.0 becomes 1.7, until OnTriggerEnter2D clears the flag on a floor.
        if (isFall)
            this.transform.position = Vector3.Lerp(this.transform.position, new Vector3(this.transform.position.x, this.transform.position.y - 1, this.transform.position.z), 0.3f);
        if (isClicked)
        {
            // The target sits 120 screen pixels above the pointer. Lerp at 0.3 then closes 30% of
            // the remaining gap each frame, so a 1-unit gap shrinks to 0.7, then 0.49.
            Vector3 curScreenPoint = new Vector3(dragPos.x, dragPos.y + 120, Camera.main.nearClipPlane);
           

            Vector3 curPosition = Camera.main.ScreenToWorldPoint(curScreenPoint) + offset;
            previouspos = this.transform.position;
            this.transform.position = Vector3.Lerp(this.transform.position, curPosition, 0.3f);

            // A step whose new position falls inside the outside boundary polygon is undone, so
            // the item stays at its previous position.
            if (outside.GetComponent<PolygonCollider2D>().OverlapPoint(this.transform.position))
            {
                this.transform.position = previouspos;
            }
        }
    }



   
}
