/*
 * Slides a given object into this dispenser's PlaceInside position over several frames. It then
 * swaps the object's direct children named "Empty" and "Filled" to show the filled state and logs
 * the placement. switchtoempty does the reverse swap without logging.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using UnityEngine.UI;

public class DispenseFluid: MonoBehaviour
{

	
	List<GameObject> State;
	public GameObject PlaceInside;

	/// <summary>
	/// Steps time by 0.08 per frame, so the object moves through about 13 positions, from time 0 to
	/// about 0.96, before switchtofull runs.
	/// </summary>
	IEnumerator LerpTime(GameObject obj, Vector3 Start, Vector3 End) {
		//lerp from 0-1
		float time =0;
		do {
			//set obj to a Position Vector3.Lerp
			obj.transform.position= Vector3.Lerp (Start, End, time);
			//increment of the lerp
			time+=0.08f;
			yield return null;
		}while(time<1.0f);

	switchtofull(obj);
	}


	public void PlaceInMe(GameObject placer){
		
		StartCoroutine (LerpTime (placer, placer.transform.position, PlaceInside.transform.position ));

	}

	/// <summary>
	/// Matches only direct children by exact name: active "Empty" children are hidden and inactive
	/// "Filled" children are shown. Children with other names are left as they are.
	/// </summary>
	public void switchtofull(GameObject empty){

		Stub.LogEvent("Placed_In_Dispenser", "Dispenser", gameObject.name);
		State = new List<GameObject>();
		for(int i = 0; i < empty.transform.childCount; i++){

			if((empty.transform.GetChild(i).gameObject).name == "Empty" && empty.transform.GetChild(i).gameObject.activeSelf == true){
				(empty.transform.GetChild(i)).gameObject.SetActive(false);
			}
			if((empty.transform.GetChild(i).gameObject).name == "Filled" && empty.transform.GetChild(i).gameObject.activeSelf == false){
				(empty.transform.GetChild(i)).gameObject.SetActive(true);
			}
		}


	}
	/// <summary>
	/// Mirror of switchtofull: shows inactive "Empty" children and hides active "Filled" ones.
	/// </summary>
	public void switchtoempty(GameObject empty){


		State = new List<GameObject>();
		for(int i = 0; i < empty.transform.childCount; i++){

			if((empty.transform.GetChild(i).gameObject).name == "Empty" && empty.transform.GetChild(i).gameObject.activeSelf == false){
				(empty.transform.GetChild(i)).gameObject.SetActive(true);
			}
			if((empty.transform.GetChild(i).gameObject).name == "Filled" && empty.transform.GetChild(i).gameObject.activeSelf == true){
				(empty.transform.GetChild(i)).gameObject.SetActive(false);
			}
		}
		
	}

}
