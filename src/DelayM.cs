/*
 * Waits one second after Start, then enables the Animator on the same object; delayme is started
 * by its name.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public class DelayM  : MonoBehaviour
{

	// Use this for initialization
	void Start () {
		StartCoroutine ("delayme");
	}
	IEnumerator delayme()
	{
		yield return new WaitForSeconds(1.0f);
		GetComponent<Animator>().enabled = true;
	}
	
	
}
