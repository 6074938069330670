/*
 * Tells a tap from a drag on this object. A release counts as a tap if it comes within about a
 * quarter second and 15 pixels of the press. On a tap, it toggles placedObj if one is set, logs
 * the interaction, and moves the single active child on to the next child.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public class BasicInteractions : MonoBehaviour,IPointerDownHandler, IPointerUpHandler
{
	List<GameObject> State;
	int initcount;
	 Vector2 initpos;
	public GameObject placedObj;
	public void OnPointerDown (PointerEventData pointerEventData)
	{
		initcount = Time.frameCount;
		initpos = Input.mousePosition;
	}
	public void OnPointerUp (PointerEventData pointerEventData)
	{
		// Elapsed time is frame count times the current frame's deltaTime. For example, 10 frames
		// at 0.016 s gives 0.16 s, which passes the 0.25 s test.
		if((Time.frameCount - initcount) * Time.deltaTime < 0.25f && Vector2.Distance(Input.mousePosition, initpos)<15)
		{
			if(placedObj){
				if(!placedObj.activeSelf){
					placedObj.SetActive(true);
				}else if(placedObj.activeSelf){
					placedObj.SetActive(false);
				}
			}
			Stub.LogEvent("Item_Interaction", "Interactee", gameObject.name);
		State = new List<GameObject>();
		for(int i = 0; i < this.transform.childCount; i++){
			State.Insert(i, this.transform.GetChild(i).gameObject);
		}
		// Finds the first active child, turns it off and turns the next one on, wrapping from last
		// to first. With three children and index 2 active, 2 goes off and 0 comes on. If no child
		// is active, nothing changes.
		for(int i =0; i < State.Count; i++){
				if(i == State.Count-1){
					if(State[i].activeSelf == true){
					State[i].SetActive(false);
					State[0].SetActive(true);
						break;
					}
				}else{
					if(State[i].activeSelf == true){
						State[i].SetActive(false);
						State[i+1].SetActive(true);
						break;
					}
				}

			}
		}
	
	}

}
