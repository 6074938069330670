/*
 * A trigger receiver whose enter handler does nothing.
 */
using UnityEngine;
public class WallFloor : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D col)
    {
    }
}
