/*
 * Receives pointer down and up events on this object but does nothing with them.
 */
using UnityEngine.EventSystems;
using UnityEngine;
public class TrashTime : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{

    public void OnPointerDown(PointerEventData pointerEventData) {
    }

    public void OnPointerUp(PointerEventData pointerEventData) {
    }
}
