/*
 * Snaps a given object onto this anchor and parents it here, telling a parent BasicInteractions
 * which object it holds.
 */
using UnityEngine;

public class ISO_PlaceInMe : MonoBehaviour {

    public void PlaceInMe(GameObject obj)
    {
        obj.transform.position = new Vector3(transform.position.x,transform.position.y,transform.position.z+0.01f);
        obj.transform.SetParent(transform);
        //if there's a basicinteraction in the parent
        if (transform.parent.GetComponent<BasicInteractions>())
            transform.parent.GetComponent<BasicInteractions>().placedObj = obj; 
    }
}
