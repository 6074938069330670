/*
 * At start, hides every object in markers when the saved "watchedad" preference equals 1.
 */
using UnityEngine;

public class CheckUnlock : MonoBehaviour {
	public GameObject [] markers;
	// Use this for initialization
	void Start () {
		if(PlayerPrefs.HasKey("watchedad") && PlayerPrefs.GetInt("watchedad") == 1){
			for(int i = 0; i < markers.Length; i++){
				markers[i].SetActive(false);
			}
		}
		
	}
	
}
