/*
 * Puts one arm of a character into a ready-to-hold pose while a dragged item overlaps this zone,
 * and undoes it when the item leaves. The object's name, FrontHold or BackHold, picks which arm's
 * sit and stand sprites change and which of FReady or BReady is set. The character's DragDrop
 * component carries the shared state: isHoldF and isHoldB mark an arm that already holds
 * something, and isHoldReady lets one zone at a time take the ready pose. Enter and currcol
 * remember the last overlapping item so Update can recover when it is destroyed.
 */
using UnityEngine;

public class HoldReadyOnEnter : MonoBehaviour
{
    public GameObject FrontArmSit;
    public GameObject FrontArmStand;
    public GameObject BackArmSit;
    public GameObject BackArmStand;
    Sprite OrigFrontArm, OrigBackArm;
    /// <summary>
    /// Last tagged item that entered; Update tests it for destruction.
    /// </summary>
    Collider2D currcol;

    public bool isStaying;
    /// <summary>
    /// Enter runs from a tagged item entering until an exit or destruction; FReady and BReady mark
    /// that this zone, not the other, set isHoldReady.
    /// </summary>
    public bool Enter; public bool FReady;
    public bool BReady;
    public GameObject Char;
    void OnTriggerEnter2D(Collider2D col)
    {
        // Items with other tags are ignored, so they neither set Enter nor replace currcol.
        if (col.gameObject.tag == "furniture" || col.gameObject.tag == "Food" || col.gameObject.tag == "drinking")
        {
            Enter = true;
            currcol = col;
            Debug.Log("here enter");
            // Both item kinds take the same steps; they are tested apart because isClicked lives
            // on two different component types.
            if (col.GetComponent<DragDropItemsNonHold>()) //if it is nonholdable
            {
                // Only an item being dragged readies the arm, so one resting on the zone does not.
                if (col.GetComponent<DragDropItemsNonHold>().isClicked)
                {
                    if (gameObject.name == "FrontHold")
                    {
                        if (Char.GetComponent<DragDrop>().isHoldF == false)
                        {
                            // isHoldReady is shared by both zones, so while the back zone is ready
                            // the front one stays as it is, and the reverse.
                            if (Char.GetComponent<DragDrop>().isHoldReady == false)
                            {
                                Char.GetComponent<DragDrop>().isHoldReady = true;
                                FReady = true;
                                OrigFrontArm = Char.GetComponent<DragDrop>().ArmFront;
                                // Both the sit and stand arm objects get the holding sprite, so
                                // the pose matches whichever of them is showing.
                                FrontArmSit.GetComponent<SpriteRenderer>().sprite = Char.GetComponent<DragDrop>().ArmFrontHold;
                                FrontArmStand.GetComponent<SpriteRenderer>().sprite = Char.GetComponent<DragDrop>().ArmFrontHold;
                            }
                        }
                    }
                    else if (gameObject.name == "BackHold")
                    {
                        if (Char.GetComponent<DragDrop>().isHoldB == false)
                        {
                            if (Char.GetComponent<DragDrop>().isHoldReady == false)
                            {
                                Char.GetComponent<DragDrop>().isHoldReady = true;
                                BReady = true;
                                OrigBackArm = Char.GetComponent<DragDrop>().ArmBack;
                                BackArmSit.GetComponent<SpriteRenderer>().sprite = Char.GetComponent<DragDrop>().ArmBackHold;
                                BackArmStand.GetComponent<SpriteRenderer>().sprite = Char.GetComponent<DragDrop>().ArmBackHold;
                            }
                        }
                    }
                }
            }
            else if (col.GetComponent<DragDropFood>()) //if it its holdable food
            {
                if (col.GetComponent<DragDropFood>().isClicked)
                {
                    if (gameObject.name == "FrontHold")
                    {
                        if (Char.GetComponent<DragDrop>().isHoldF == false)
                        {
                            if (Char.GetComponent<DragDrop>().isHoldReady == false)
                            {
                                Char.GetComponent<DragDrop>().isHoldReady = true;
                                FReady = true;
                                OrigFrontArm = Char.GetComponent<DragDrop>().ArmFront;
                                FrontArmSit.GetComponent<SpriteRenderer>().sprite = Char.GetComponent<DragDrop>().ArmFrontHold;
                                FrontArmStand.GetComponent<SpriteRenderer>().sprite = Char.GetComponent<DragDrop>().ArmFrontHold;
                            }
                        }
                    }
                    else if (gameObject.name == "BackHold")
                    {
                        if (Char.GetComponent<DragDrop>().isHoldB == false)
                        {
                            if (Char.GetComponent<DragDrop>().isHoldReady == false)
                            {
                                Char.GetComponent<DragDrop>().isHoldReady = true;
                                BReady = true;
                                OrigBackArm = Char.GetComponent<DragDrop>().ArmBack;
                                BackArmSit.GetComponent<SpriteRenderer>().sprite = Char.GetComponent<DragDrop>().ArmBackHold;
                                BackArmStand.GetComponent<SpriteRenderer>().sprite = Char.GetComponent<DragDrop>().ArmBackHold;
                            }
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Unity reports a destroyed collider as false, so this catches items destroyed while inside,
    /// which never raise OnTriggerExit2D. Once, and only for the arm this zone made ready that
    /// holds nothing now, it clears the hold and ready flags.
    /// </summary>
    void Update()
    {
        if (Enter)
        {
            if (!currcol)
            {
                Debug.Log("hereupdate");
                Enter = false;
                // Resets only while this zone has no child objects, so a zone with something
                // parented under it keeps its state.
                if (gameObject.name == "FrontHold" && FReady && transform.childCount == 0)
                {
                    // Unlike OnTriggerExit2D, this also clears isHoldF, freeing the arm for the
                    // next item.
                    Char.GetComponent<DragDrop>().isHoldF = false;
                    Char.GetComponent<DragDrop>().isHoldReady = false;
                    FReady = false;
                    FrontArmSit.GetComponent<SpriteRenderer>().sprite = Char.GetComponent<DragDrop>().ArmFront;
                    FrontArmStand.GetComponent<SpriteRenderer>().sprite = Char.GetComponent<DragDrop>().ArmFront;
                }
                else if (gameObject.name == "BackHold" && BReady && transform.childCount == 0)
                {
                    Char.GetComponent<DragDrop>().isHoldB = false;
                    Char.GetComponent<DragDrop>().isHoldReady = false;
                    BReady = false;
                    BackArmSit.GetComponent<SpriteRenderer>().sprite = Char.GetComponent<DragDrop>().ArmBack;
                    BackArmStand.GetComponent<SpriteRenderer>().sprite = Char.GetComponent<DragDrop>().ArmBack;
                }
            }
        }
    }
    /// <summary>
    /// Resets the ready pose only if the arm did not grab the item; once isHoldF/isHoldB is set,
    /// the holding sprite stays. The shared isHoldReady is cleared only by the zone that set it.
    /// </summary>
    void OnTriggerExit2D(Collider2D col)
    {
        if (col.gameObject.tag == "furniture" || col.gameObject.tag == "Food" || col.gameObject.tag == "drinking")
        {
            // Exit does not test isClicked, so the pose resets whether or not the item is still
            // being dragged.
            if (col.GetComponent<DragDropItemsNonHold>())
            {
                // Enter is one flag, not a count: with two items inside, the first to leave clears
                // it and the second's exit changes nothing here.
                if (Enter)
                {
                    if (gameObject.name == "FrontHold")
                    {
                        if (Char.GetComponent<DragDrop>().isHoldF == false)
                        {
                            if (FReady) Char.GetComponent<DragDrop>().isHoldReady = false;
                            FReady = false;
                            // The normal sprite is set even if this zone never went ready, which
                            // just re-applies it.
                            FrontArmSit.GetComponent<SpriteRenderer>().sprite = Char.GetComponent<DragDrop>().ArmFront;
                            FrontArmStand.GetComponent<SpriteRenderer>().sprite = Char.GetComponent<DragDrop>().ArmFront;
                        }
                    }
                    else if (gameObject.name == "BackHold")
                    {
                        if (Char.GetComponent<DragDrop>().isHoldB == false)
                        {
                            if (BReady) Char.GetComponent<DragDrop>().isHoldReady = false;
                            BReady = false;
                            BackArmSit.GetComponent<SpriteRenderer>().sprite = Char.GetComponent<DragDrop>().ArmBack;
                            BackArmStand.GetComponent<SpriteRenderer>().sprite = Char.GetComponent<DragDrop>().ArmBack;
                        }
                    }
                }
            }
            else if (col.GetComponent<DragDropFood>())
            {
                if (Enter)
                {
                    if (gameObject.name == "FrontHold")
                    {
                        if (Char.GetComponent<DragDrop>().isHoldF == false)
                        {
                            if (FReady) Char.GetComponent<DragDrop>().isHoldReady = false;
                            FReady = false;
                            FrontArmSit.GetComponent<SpriteRenderer>().sprite = Char.GetComponent<DragDrop>().ArmFront;
                            FrontArmStand.GetComponent<SpriteRenderer>().sprite = Char.GetComponent<DragDrop>().ArmFront;
                        }
                    }
                    else if (gameObject.name == "BackHold")
                    {
                        if (Char.GetComponent<DragDrop>().isHoldB == false)
                        {
                            if (BReady) Char.GetComponent<DragDrop>().isHoldReady = false;
                            BReady = false;
                            BackArmSit.GetComponent<SpriteRenderer>().sprite = Char.GetComponent<DragDrop>().ArmBack;
                            BackArmStand.GetComponent<SpriteRenderer>().sprite = Char.GetComponent<DragDrop>().ArmBack;
                        }
                    }
                }
            }
            // Cleared for any tagged item, including ones with neither drag component, and only
            // after the resets above have read it.
            Enter = false;
        }
    }
}
