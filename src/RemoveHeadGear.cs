/*
 * Treats a short, nearly still press on this sprite as a tap, and when this object sits over a
 * character, it passes the matching empty slot object to that character's DragDrop.WearClothes.
 * OnPointerDown records the start frame and pointer position, and OnPointerUp checks them.
 */
using UnityEngine.EventSystems;
using UnityEngine;
public class RemoveHeadGear : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public GameObject HeadNull;
    public GameObject EyeNull;
    public GameObject MaskNull;
    private int initcount;
    private Vector2 initpos;

    public void OnPointerDown(PointerEventData pointerEventData)
    {
        initcount = Time.frameCount;
        initpos = Input.mousePosition;
    }

    public void OnPointerUp(PointerEventData pointerEventData)
    {
        // Tap test: elapsed frames times the last frame's duration must be under a quarter second,
        // and the pointer must move less than 15 pixels; for example, 10 frames at 0.02 s gives
        // 0.2 s and passes.
        if ((Time.frameCount - initcount) * Time.deltaTime < 0.25f && Vector2.Distance(Input.mousePosition, initpos) < 15f)
        {
            // Casts a 0.1-unit ray straight down from this object and walks every hit, so each
            // overlapping collider tagged character gets the call.
            RaycastHit2D[] hit = Physics2D.RaycastAll(transform.position, -Vector2.up, 0.1f);
            for (int i = 0; i < hit.Length; i++)
            {
                if (hit[i].collider != null && hit[i].collider.gameObject.tag == "character")
                {
                    // The object's name picks the slot, with HG mapped to HeadNull, MG to MaskNull
                    // and EG to EyeNull; the call is skipped if this renderer has no sprite.
                    switch (gameObject.name)
                    {
                        case "HG":
                            if (gameObject.GetComponent<SpriteRenderer>().sprite)
                            {
                                hit[i].collider.gameObject.GetComponent<DragDrop>().WearClothes(HeadNull);
                            }
                            break;
                        case "MG":
                            if (gameObject.GetComponent<SpriteRenderer>().sprite)
                            {
                                hit[i].collider.gameObject.GetComponent<DragDrop>().WearClothes(MaskNull);
                            }
                            break;
                        case "EG":
                            if (gameObject.GetComponent<SpriteRenderer>().sprite)
                            {
                                hit[i].collider.gameObject.GetComponent<DragDrop>().WearClothes(EyeNull);
                            }
                            break;
                    }

                }
            }
        }

    }
}
