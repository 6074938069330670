/*
 * Trigger handler that, while a clicked ISO_Character or ISO_Holdables has a child collider on the
 * zspace layer overlapping this object, flags it as touching and sets its ZValue 0.01 below this
 * object's parent z. Enter records the parent's position, stay keeps updating the flag and ZValue,
 * and exit restores the saved z and clears the flag. Every check goes through the collider's
 * parent, so colliders without a parent are ignored.
 */
using UnityEngine;
public class SetOrder : MonoBehaviour
{
    /// <summary>
    /// Holds the position recorded on the latest enter; only one is kept, so a second object
    /// entering overwrites it before the first one exits.
    /// </summary>
    Vector3 origpos;
    GameObject parents;
    // Use this for initialization
    void Start()
    {
        parents = transform.parent.gameObject;
    }
    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.transform.parent)
        {
                Debug.Log("here probably");
            if (col.gameObject.transform.parent.GetComponent<ISO_Character>()) {
                // Both conditions must hold: the collider is on the zspace layer, and the owning
                // character is currently clicked.
                if (col.gameObject.layer == LayerMask.NameToLayer("zspace") && col.gameObject.transform.parent.GetComponent<ISO_Character>().isClicked == true)
                {
                    col.gameObject.transform.parent.GetComponent<ISO_Character>().istouchingset = true;
                    // Saves the parent's position so that exit can put its z back.
                    origpos = col.transform.parent.transform.position;
                }
            }
            // Holdables get the same handling as characters, so a parent with both components is
            // handled twice and origpos is written twice.
            if (col.gameObject.transform.parent.GetComponent<ISO_Holdables>()) {
                if (col.gameObject.layer == LayerMask.NameToLayer("zspace") && col.gameObject.transform.parent.GetComponent<ISO_Holdables>().isClicked == true)
                {
                    col.gameObject.transform.parent.GetComponent<ISO_Holdables>().istouchingset = true;
                    origpos = col.transform.parent.transform.position;
                }
            }
        }
    }
    private void OnTriggerStay2D(Collider2D col)
    {
        if (col.gameObject.transform.parent)
        {
        if (col.gameObject.transform.parent.GetComponent<ISO_Character>())
        {
                if (col.gameObject.layer == LayerMask.NameToLayer("zspace") && col.gameObject.transform.parent.GetComponent<ISO_Character>().isClicked == true)
                {
                    col.gameObject.transform.parent.GetComponent<ISO_Character>().istouchingset = true;
                    // For example, with this object's parent at z 3.00, ZValue becomes 2.99, and
                    // this is reapplied on every stay callback.
                    col.gameObject.transform.parent.GetComponent<ISO_Character>().ZValue = transform.parent.position.z - 0.01f;
                    Debug.Log("Setting value: " + transform.parent.position.z);
                }
            }
            if (col.gameObject.transform.parent.GetComponent<ISO_Holdables>())
            {
                if (col.gameObject.layer == LayerMask.NameToLayer("zspace") && col.gameObject.transform.parent.GetComponent<ISO_Holdables>().isClicked == true)
                {
                    col.gameObject.transform.parent.GetComponent<ISO_Holdables>().istouchingset = true;
                    col.gameObject.transform.parent.GetComponent<ISO_Holdables>().ZValue = transform.parent.position.z - 0.01f;
                    Debug.Log("Setting value: " + transform.parent.position.z);
                }
            }
        }
    }
    private void OnTriggerExit2D(Collider2D col)
    {
        if (col.gameObject.transform.parent)
        {
        if (col.gameObject.transform.parent.GetComponent<ISO_Character>())
        {
                if (col.gameObject.layer == LayerMask.NameToLayer("zspace") && col.gameObject.transform.parent.GetComponent<ISO_Character>().isClicked == true)
                {
                    // Only z is restored from the saved position; x and y stay where the object is
                    // now.
                    col.transform.parent.transform.position = new Vector3(col.transform.parent.transform.position.x, col.transform.parent.transform.position.y, origpos.z);

                    col.gameObject.transform.parent.GetComponent<ISO_Character>().istouchingset = false;
                }
            }
            if (col.gameObject.transform.parent.GetComponent<ISO_Holdables>())
            {
                if (col.gameObject.layer == LayerMask.NameToLayer("zspace") && col.gameObject.transform.parent.GetComponent<ISO_Holdables>().isClicked == true)
                {
                    col.transform.parent.transform.position = new Vector3(col.transform.parent.transform.position.x, col.transform.parent.transform.position.y, origpos.z);

                    col.gameObject.transform.parent.GetComponent<ISO_Holdables>().istouchingset = false;
                }
            }
        }
    }
}
