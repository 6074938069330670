/*
 * Moves an orthographic camera in two modes. When isClicked is false, a one-finger drag pans
 * inside fixed bounds, a two-finger pinch zooms between sizes 3 and 7, and reaching either limit
 * logs one event. When isClicked is true, it watches clickedobj's viewport position. When the
 * object enters an edge zone, a coroutine sets a move flag after waitTime, and the camera then
 * scrolls toward that side until the object is back in the middle band. The check and checkX flag
 * pairs latch each edge so each coroutine starts once per entry.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;

public class CamManager : MonoBehaviour {
	public bool isClicked;
	public bool moveTop;
	public bool moveBot;
	public float orthoZoomSpeed = 0.1f; 
	public float speed = 0.02f;
	public float transspeed = 0.2f;
	public float waitTime = 0.3f;


	public bool checkTop = true;
	public bool checkBot = true;
	public bool checkLeft = true;
	public bool checkRight = true;
	public bool checkXLeft ;
	 public bool checkXRight  ;
	public bool checkYBot  ;
	public bool checkYTop  ;

	public bool sendflurry;


	Coroutine coroLeft;
	Coroutine coroRight;
	Coroutine coroBot;
	Coroutine coroTop;
	public GameObject clickedobj;
	public bool moveLeft;
	public bool moveRight;
	float xpos;
	float ypos;
	/// <summary>
	/// Returns to idle: clears every move flag, re-arms all four edge checks, clears the latches
	/// and stops any edge coroutine still waiting.
	/// </summary>
	public void setDef(){
		moveTop = false;
		moveBot = false;
		moveLeft = false;
		moveRight = false;
		checkTop = true;
		checkBot = true;
		checkLeft = true;
		checkRight = true;
		checkXLeft  = false;
		checkXRight  = false;
		checkYTop  = false;
		checkYBot = false;
		foreach (Coroutine coro in new[] { coroLeft, coroRight, coroBot, coroTop }) if (coro != null) StopCoroutine(coro);
	}


	public void GetObj(GameObject obj){
		clickedobj = obj;
	}
	/// <summary>
	/// Each IMove coroutine delays its flag by waitTime, so scrolling begins only after the object
	/// has stayed near the edge.
	/// </summary>
	IEnumerator IMoveTop()
	{

		yield return new WaitForSeconds(waitTime);
		moveTop = true;
	}
	IEnumerator IMoveBot()
	{

		yield return new WaitForSeconds(waitTime);
		moveBot = true;
	}
	IEnumerator IMoveLeft()
	{
		yield return new WaitForSeconds(waitTime);
		moveLeft = true;

	}
	IEnumerator IMoveRight()
	{
		yield return new WaitForSeconds(waitTime);
		moveRight = true;

	}
	void Update () 
		{
		if(!isClicked)
		{
			if(moveTop = true){
				setDef();
			}
				if(Input.touchCount == 1) {
					if (Input.GetTouch(0).phase == TouchPhase.Moved) {
						Vector2 fingerDeltaPos = Input.GetTouch(0).deltaPosition;
						// Pans opposite to the finger. A 10-pixel drag right at speed 0.02 moves
						// the camera 0.2 units left. Position is then clamped to x -12.8..10 and y
						// -29.2..0, and z is fixed at -83.
						transform.Translate(-fingerDeltaPos.x*speed ,-fingerDeltaPos.y * speed, 0, Space.World);
						xpos = Mathf.Clamp(transform.position.x, -12.8f, 10);
						ypos = Mathf.Clamp(transform.position.y,-29.2f, 0);
						transform.position = new Vector3(xpos, ypos, -83);
						
					}
				}
				if(Input.touchCount == 2) {
					// Store both touches.
					Touch touchZero = Input.GetTouch (0);
					Touch touchOne = Input.GetTouch (1);
					
					// Find the position in the previous frame of each touch.
					Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
					Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;
					
					// Find the magnitude of the vector (the distance) between the touches in each frame.
					float prevTouchDeltaMag = (touchZeroPrevPos - touchOnePrevPos).magnitude;
					float touchDeltaMag = (touchZero.position - touchOne.position).magnitude;
					
					// Find the difference in the distances between each frame.
					float deltaMagnitudeDiff = prevTouchDeltaMag - touchDeltaMag;
					
					// Fingers moving apart shrink the size, which zooms in. For example, a
					// distance going from 200 to 250 gives -50/10*0.1 = -0.5.
					GetComponent<Camera>().orthographicSize += (deltaMagnitudeDiff/(10)) * orthoZoomSpeed;
				}
				GetComponent<Camera>().orthographicSize = Mathf.Clamp(GetComponent<Camera>().orthographicSize, 3, 7);
				
				// Clamp returns exactly 3 or 7 at the limits, so these equality tests hold there.
				// sendflurry stays set until the size is back inside 3.2..6.8, so each visit to a
				// limit logs once.
				if(GetComponent<Camera> ().orthographicSize == 7 && !sendflurry) {
					sendflurry = true;
					Stub.LogEvent("Zoom_Level", "Level", "MAX");
					Debug.Log("sent flurry 7");
				}
				if(GetComponent<Camera> ().orthographicSize < 6.8f && GetComponent<Camera> ().orthographicSize>3.2f && sendflurry) {
					sendflurry = false;
				}
				if(GetComponent<Camera> ().orthographicSize == 3 && !sendflurry){
					sendflurry = true;
					Stub.LogEvent("Zoom_Level", "Level", "MIN");
					Debug.Log("sent flurry 3");
				}
			}

		else if(isClicked) {
			

			// While any scroll is active, waitTime drops to 0 so another edge triggers without
			// delay; it returns to 0.3 once all four move flags are clear.
			if(moveBot || moveTop || moveLeft || moveRight){
				waitTime = 0f;
			}
			if(!moveBot && !moveTop && !moveLeft && !moveRight){
				waitTime = 0.3f;
			}
			// Edge zones are viewport x at or below 0.2 or at or above 0.8, and y at or below 0.3
			// or at or above 0.7. clickedobj must be assigned before isClicked is set, because it
			// is read every frame here.
			if(GetComponent<Camera>().WorldToViewportPoint(clickedobj.transform.position).x <= 0.2f && checkLeft){
				checkLeft = false;
				checkXLeft = true;
				coroLeft = StartCoroutine(IMoveLeft());
			}
			// Returning to the middle band undoes a left trigger. checkXLeft is only true after
			// coroLeft has been started, so StopCoroutine receives a started coroutine.
			if(GetComponent<Camera>().WorldToViewportPoint(clickedobj.transform.position).x > 0.2f ){
				if(GetComponent<Camera>().WorldToViewportPoint(clickedobj.transform.position).x < 0.8f && checkXLeft ){
					checkXLeft = false;
					checkLeft = true;
					moveLeft = false;
					StopCoroutine(coroLeft);
				}
			}

			if(GetComponent<Camera>().WorldToViewportPoint(clickedobj.transform.position).x > 0.2f ){
				if(GetComponent<Camera>().WorldToViewportPoint(clickedobj.transform.position).x < 0.8f && checkXRight  ){
					checkXRight = false;
					checkRight = true;
					moveRight = false;
					StopCoroutine(coroRight);
				}
			}
			if(GetComponent<Camera>().WorldToViewportPoint(clickedobj.transform.position).x >= 0.8f && checkRight){
				checkRight = false;
				checkXRight = true;
				coroRight = StartCoroutine(IMoveRight());
			}
			if(GetComponent<Camera>().WorldToViewportPoint(clickedobj.transform.position).y <= 0.3f && checkBot){
				checkBot = false;
				checkYBot = true;
				coroBot = StartCoroutine(IMoveBot());
			}
			if(GetComponent<Camera>().WorldToViewportPoint(clickedobj.transform.position).y > 0.3f ){
				if(GetComponent<Camera>().WorldToViewportPoint(clickedobj.transform.position).y < 0.7f && checkYBot){
					checkYBot = false;
					checkBot = true;
					moveBot = false;
					StopCoroutine(coroBot);
				}
			}

			if(GetComponent<Camera>().WorldToViewportPoint(clickedobj.transform.position).y > 0.3f ){
				if(GetComponent<Camera>().WorldToViewportPoint(clickedobj.transform.position).y < 0.7f && checkYTop){
					checkYTop = false;
					checkTop = true;
					moveTop = false;
					StopCoroutine(coroTop);
				}
			}

			if(GetComponent<Camera>().WorldToViewportPoint(clickedobj.transform.position ).y >= 0.7f && checkTop){
				checkTop = false;
				checkYTop = true;
				coroTop = StartCoroutine(IMoveTop());
			}
		

			// Each active flag moves the camera a fixed transspeed per frame along its local axes,
			// not scaled by frame time.
			if(moveLeft){
				
				transform.Translate(-transspeed,0,0);
			}
			if(moveRight){
				
				transform.Translate(transspeed,0,0);
			}
			if(moveTop){
				
				transform.Translate(0,transspeed,0);
			}
			if(moveBot){
				
				transform.Translate(0,-transspeed,0);
			}
			
			
			
		}
	
	}

}
