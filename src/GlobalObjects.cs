/*
 * Holds scene references to boundary, wall, floor, camera and eating-animation objects for other
 * scripts to read.
 */
using UnityEngine;
using UnityEngine.UI;
public class GlobalObjects : MonoBehaviour
{
    public GameObject OutsideBoundary;
    public GameObject[] walls;
    public GameObject[] floors;
    public GameObject maincam;
    public GameObject eatinganim;
}
