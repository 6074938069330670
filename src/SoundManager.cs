/*
 * Plays this object's AudioSource when a press on it counts as a tap, meaning it is released
 * within about a quarter second and after the pointer moves less than 15 pixels.
 */
using UnityEngine.EventSystems;
using UnityEngine;
public class SoundManager : MonoBehaviour,  IPointerDownHandler, IPointerUpHandler
{
    private int initcount;
    private Vector2 initpos;

    // Use this for initialization
    void Start() {
    }
    // Update is called once per frame
    void Update() {
    }
    public void OnPointerDown(PointerEventData pointerEventData)
    {
        initcount = Time.frameCount;
        initpos = Input.mousePosition;
    }

    public void OnPointerUp(PointerEventData pointerEventData)
    {

        // The duration is estimated as elapsed frames times the last frame's delta time, not as
        // measured wall time.
        if ((Time.frameCount - initcount) * Time.deltaTime < 0.25f && Vector2.Distance(Input.mousePosition, initpos) < 15f)
        {
            GetComponent<AudioSource>().Play();
        }

    }

}
