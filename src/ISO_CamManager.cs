using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ISO_CamManager : MonoBehaviour
{
    public bool isClicked;
    public bool moveTop;
    public bool moveBot;
    /// <summary>
    /// Latches after a zoom-limit event so that it is logged once, and is re-armed only while the
    /// size is between 3.2 and 6.8.
    /// </summary>
    public bool sendflurry;
    public bool moveLeft;
    public bool moveRight;
    /// <summary>
    /// These mark a pan as pending or running, so returning to the central band cancels only pans
    /// that were actually started.
    /// </summary>
    public bool checkXLeft;
    public bool checkXRight;
    public bool checkYBot;
    public bool checkYTop;
    private Coroutine coroLeft;
    private Coroutine coroRight;
    private Coroutine coroBot;
    private Coroutine coroTop;
    public GameObject clickedobj;
    public float orthoZoomSpeed = 0.1f;
    public float speed = 0.02f;
    public float transspeed = 0.2f;
    public float waitTime = 0.3f;
    /// <summary>
    /// True while the matching edge pan may start; Update clears it when it starts that pan's
    /// coroutine, so a pan starts once per visit to the edge band.
    /// </summary>
    public bool checkTop = true;
    public bool checkBot = true;
    public bool checkLeft = true;
    public bool checkRight = true;
    private float xpos;
    private float ypos;

    /// <summary>
    /// Returns the follow state to idle: no movement, every edge re-armed and nothing pending. Any
    /// coroutine field still null because it was never assigned is skipped when stopping.
    /// </summary>
    public void setDef()
    {
        moveTop = false;
        moveBot = false;
        moveLeft = false;
        moveRight = false;
        checkTop = true;
        checkBot = true;
        checkLeft = true;
        checkRight = true;
        checkXLeft = false;
        checkXRight = false;
        checkYTop = false;
        checkYBot = false;
        foreach (Coroutine coro in new[] { coroLeft, coroRight, coroBot, coroTop }) if (coro != null) StopCoroutine(coro);
    }


    /// <summary>
    /// Update reads this object's position every frame while isClicked is true, so it must be
    /// assigned before that flag is set.
    /// </summary>
    public void GetObj(GameObject obj)
    {
        clickedobj = obj;
    }

    /// <summary>
    /// Each delay coroutine waits waitTime, read when it starts, then raises one move flag; Update
    /// does the actual movement while the flag stays set.
    /// </summary>
    private IEnumerator IMoveTop()
    {
        yield return new WaitForSeconds(waitTime);
        moveTop = true;
    }

    private IEnumerator IMoveBot()
    {
        yield return new WaitForSeconds(waitTime);
        moveBot = true;
    }

    private IEnumerator IMoveLeft()
    {
        yield return new WaitForSeconds(waitTime);
        moveLeft = true;
    }
    private IEnumerator IMoveRight()
    {
        yield return new WaitForSeconds(waitTime);
        moveRight = true;
    }

    void Update()
    {
        if (isClicked == false)
        {
            if (moveTop = true)
            {
                setDef();
            }

            // on mobile ( tap & 2 finger zoom )
            if (Input.touchCount == 1)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Moved)
                {
                    Vector2 touchDeltaPosition = Input.GetTouch(0).deltaPosition;
                    // Moves opposite to the finger's delta so the scene follows the finger: a
                    // 10-pixel drag to the right with speed 0.02 moves the camera 0.2 units left
                    // in world space.
                    transform.Translate(-touchDeltaPosition.x * speed, -touchDeltaPosition.y * speed, 0, Space.World);

                    // Clamping after the move keeps the view inside these bounds, and z is pinned
                    // to -83 on every drag.
                    xpos = Mathf.Clamp(transform.position.x, -12.8f, 10f);
                    ypos = Mathf.Clamp(transform.position.y, -29.2f, 0f);
                    transform.position = new Vector3(xpos, ypos, -83f);
                }
            }
            else if (Input.touchCount == 2)
            {
                // store the 2 fingers
                Touch touchZero = Input.GetTouch(0);
                Touch touchOne = Input.GetTouch(1);
                // find the position of the fingers in the previous frame
                Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
                Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;
                // get the magnitudes of the fingers
                float prevMagnitude = (touchZeroPrevPos - touchOnePrevPos).magnitude;
                float currentMagnitude = (touchZero.position - touchOne.position).magnitude;
                // how far appart are the fingers from eachother
                float difference = prevMagnitude - currentMagnitude;
                GetComponent<Camera>().orthographicSize += difference / 10 * orthoZoomSpeed;
            }

            // Clamped every frame in this mode, so the equality tests below can reach 3 and 7
            // exactly.
            GetComponent<Camera>().orthographicSize = Mathf.Clamp(GetComponent<Camera>().orthographicSize, 3f, 7f);


            // The event is sent only at exactly 7. sendflurry then stays true until the size is
            // back inside 3.2–6.8, so resting at the limit or hovering near it sends nothing more.
            if (GetComponent<Camera>().orthographicSize == 7f)
            {
                if (sendflurry == false)
                {
                    sendflurry = true;
                    Stub.LogEvent("Zoom_Level", new string[] { "Level", "MAX" });
                    Debug.Log("sent flurry 7");
                }
            }

            // The gaps between this band and the limits (3–3.2 and 6.8–7) keep small movements
            // near a limit from re-arming the event.
            if (GetComponent<Camera>().orthographicSize < 6.8f && GetComponent<Camera>().orthographicSize > 3.2f)
            {
                if (sendflurry == true)
                {
                    sendflurry = false;
                }
            }

            if (GetComponent<Camera>().orthographicSize == 3)
            {
                if (sendflurry == false)
                {
                    sendflurry = true;
                    Stub.LogEvent("Zoom_Level", new string[] { "Level", "MIN" });
                    Debug.Log("sent flurry 3");
                }
            }
        }
        else if (isClicked == true)
        {

            // While any pan runs, a newly triggered direction starts with no delay; once all pans
            // stop, the 0.3 s delay returns. This overwrites any other waitTime value while
            // isClicked is true.
            if (moveBot == true || moveTop == true || moveLeft == true || moveRight == true)
            {
                waitTime = 0f;
            }

            if (moveBot == false && moveTop == false && moveLeft == false && moveRight == false)
            {
                waitTime = 0.3f;
            }


            // Object in the left 20% of the viewport: the left pan's delay starts once, and
            // clearing checkLeft stops later frames in the band from starting more coroutines.
            if (GetComponent<Camera>().WorldToViewportPoint(clickedobj.transform.position).x <= 0.2f)
            {
                if (checkLeft == true)
                {
                    checkLeft = false;
                    checkXLeft = true;
                    coroLeft = StartCoroutine(IMoveLeft());
                }
            }

            if (GetComponent<Camera>().WorldToViewportPoint(clickedobj.transform.position).x > 0.2f)
            {
                if (GetComponent<Camera>().WorldToViewportPoint(clickedobj.transform.position).x < 0.8f)
                {
                    // checkXLeft shows that a left pan is pending or running. StopCoroutine is
                    // only called when this flag is set, so coroLeft has already been assigned at
                    // that point.
                    if (checkXLeft == true)
                    {
                        checkXLeft = false;
                        checkLeft = true;
                        moveLeft = false;
                        StopCoroutine(coroLeft);
                    }
                }
            }

            // Same central-band cancel for the right pan. The bounds are exclusive, so positions
            // of exactly 0.2 and 0.8 count as edge positions.
            if (GetComponent<Camera>().WorldToViewportPoint(clickedobj.transform.position).x > 0.2f)
            {
                if (GetComponent<Camera>().WorldToViewportPoint(clickedobj.transform.position).x < 0.8f)
                {
                    if (checkXRight == true)
                    {
                        checkXRight = false;
                        checkRight = true;
                        moveRight = false;
                        StopCoroutine(coroRight);
                    }
                }
            }

            // Example: an object at viewport x 0.85 starts the right pan; after waitTime the
            // camera moves right each frame until the object falls below 0.8, where the block
            // above cancels the pan.
            if (GetComponent<Camera>().WorldToViewportPoint(clickedobj.transform.position).x >= 0.8f)
            {
                if (checkRight == true)
                {
                    checkRight = false;
                    checkXRight = true;
                    coroRight = StartCoroutine(IMoveRight());
                }
            }



            // The vertical edge bands are wider than the horizontal ones: the bottom and top 30%
            // start pans, and only 0.3–0.7 cancels them.
            if (GetComponent<Camera>().WorldToViewportPoint(clickedobj.transform.position).y <= 0.3f)
            {
                if (checkBot == true)
                {
                    checkBot = false;
                    checkYBot = true;
                    coroBot = StartCoroutine(IMoveBot());
                }
            }

            if (GetComponent<Camera>().WorldToViewportPoint(clickedobj.transform.position).y > 0.3f)
            {
                if (GetComponent<Camera>().WorldToViewportPoint(clickedobj.transform.position).y < 0.7f)
                {
                    if (checkYBot == true)
                    {
                        checkYBot = false;
                        checkBot = true;
                        moveBot = false;
                        StopCoroutine(coroBot);
                    }
                }
            }

            if (GetComponent<Camera>().WorldToViewportPoint(clickedobj.transform.position).y > 0.3f)
            {
                if (GetComponent<Camera>().WorldToViewportPoint(clickedobj.transform.position).y < 0.7f)
                {
                    if (checkYTop == true)
                    {
                        checkYTop = false;
                        checkTop = true;
                        moveTop = false;
                        StopCoroutine(coroTop);
                    }
                }
            }

            if (GetComponent<Camera>().WorldToViewportPoint(clickedobj.transform.position).y >= 0.7f)
            {
                if (checkTop == true)
                {
                    checkTop = false;
                    checkYTop = true;
                    coroTop = StartCoroutine(IMoveTop());
                }
            }

            // Each set flag moves the camera by transspeed per frame along its local axes, since
            // Translate defaults to Space.Self here. Unlike the drag, these steps are not clamped
            // to the world bounds.
            if (moveLeft == true)
            {
                transform.Translate(-transspeed, 0, 0);
            }

            if (moveRight == true)
            {
                transform.Translate(transspeed, 0, 0);
            }

            if (moveTop == true)
            {
                transform.Translate(0, transspeed, 0);
            }

            if (moveBot == true)
            {
                transform.Translate(0, -transspeed, 0);
            }

        }
    }
}
