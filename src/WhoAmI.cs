/*
 * Holds a reference to a spawn parent object in a public field.
 */
using UnityEngine;
public class WhoAmI : MonoBehaviour
{
    public GameObject SpawnParent;
}
