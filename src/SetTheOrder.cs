/*
 * Copies y into z once at start, so objects lower on screen get a lower z; SetZValueBasedOnY
 * instead writes y into the ZValue of a character or holdable on this object.
 */
using UnityEngine;
public class SetTheOrder : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        SetZBasedOnY();
    }
    public void SetZBasedOnY()
    {
        // For example, (2, -1.5, 0) becomes (2, -1.5, -1.5).
        transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.y);
    }
    public void SetZValueBasedOnY()
    {
        if (GetComponent<ISO_Character>())
        {
            GetComponent<ISO_Character>().ZValue = transform.position.y;
        }
        if (GetComponent<ISO_Holdables>())
        {
            GetComponent<ISO_Holdables>().ZValue = transform.position.y;
        }
    }
}
