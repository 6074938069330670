/*
 * Acts as a hand zone on a character, named "FHP" for the front arm or "BHP" for the back arm,
 * that raises that arm when a dragged item comes near. When a clicked ISO_Holdables or ISO_Food
 * collider tagged furniture, Food or drinking enters, the zone sets the character's shared
 * isHoldReady, marks its own FReady or BReady, and swaps both the sitting and standing arm sprites
 * to the hold sprite. On exit, or in Update when the entered collider has been destroyed, it
 * lowers the arm again unless that hand holds an item. On release, ISO_Holdables reads FReady or
 * BReady and the zone's child count to decide whether to parent the item here.
 */
using UnityEngine;

public class ISO_HoldReady : MonoBehaviour {

    /// <summary>
    /// Both the sitting and standing versions of each arm are swapped together, so the right sprite
    /// shows whichever pose is active.
    /// </summary>
    public GameObject FrontArmSit, FrontArmStand, BackArmSit, BackArmStand;

    Sprite OrigFrontArm, OrigBackArm;
    Collider2D currcol;
    /// <summary>
    /// Enter records that a tagged collider entered and has not yet exited. FReady and BReady
    /// record that this zone, and not the other hand, set isHoldReady.
    /// </summary>
    public bool isStaying, Enter, FReady, BReady;
    /// <summary>
    /// Object carrying the ISO_Character whose hold flags and arm sprites this zone reads and
    /// writes. ISO_Holdables reaches the same component two parents above the zone.
    /// </summary>
    public GameObject Char;

    //triggers
    private void OnTriggerEnter2D(Collider2D col)
    {
        Debug.Log(col.gameObject.name+"<<<<<<<<<<<<<<<<<<<<<<<<<<<<<><><<><><<<<<<<<<");
        // Enter and currcol are set for any collider with one of these tags, even one that is not
        // being dragged, so its later exit or destruction still reaches the lowering checks.
        if (col.gameObject.tag == "furniture" || col.gameObject.tag == "Food" || col.gameObject.tag == "drinking")
        {

            Enter = true;
            currcol = col;
            Debug.Log("here enter");
            //if this is a character item
            if (col.GetComponent<ISO_Holdables>())
            {
                // Only an item currently held by the pointer raises the arm. One that slides or
                // falls through the zone does not.
                if (col.GetComponent<ISO_Holdables>().isClicked)
                {
                    if (this.gameObject.name == "FHP" && !Char.GetComponent<ISO_Character>().isHoldF)
                    {
                        // isHoldReady is shared by both hand zones, so only one arm can be raised
                        // at a time: if the back zone already set it, an item touching the front
                        // zone leaves the front arm down.
                        if (!Char.GetComponent<ISO_Character>().isHoldReady)
                        {
                            Char.GetComponent<ISO_Character>().isHoldReady = true;
                            FReady = true;
                            OrigFrontArm = Char.GetComponent<ISO_Character>().ArmFront;
                            FrontArmSit.GetComponent<SpriteRenderer>().sprite = Char.GetComponent<ISO_Character>().ArmFrontHold;
                            FrontArmStand.GetComponent<SpriteRenderer>().sprite = Char.GetComponent<ISO_Character>().ArmFrontHold;
                        }

                    }
                    else if (this.gameObject.name == "BHP" && !Char.GetComponent<ISO_Character>().isHoldB && !Char.GetComponent<ISO_Character>().isHoldReady)
                    {
                        Char.GetComponent<ISO_Character>().isHoldReady = true;
                        BReady = true;
                        OrigBackArm = Char.GetComponent<ISO_Character>().ArmBack;
                        BackArmSit.GetComponent<SpriteRenderer>().sprite = Char.GetComponent<ISO_Character>().ArmBackHold;
                        BackArmStand.GetComponent<SpriteRenderer>().sprite = Char.GetComponent<ISO_Character>().ArmBackHold;
                    }
                }



            }
            else if (col.GetComponent<ISO_Food>())
            {
                // Same steps as the ISO_Holdables branch, driven by ISO_Food's own isClicked flag.
                if (col.GetComponent<ISO_Food>().isClicked)
                {
                    if (this.gameObject.name == "FHP" && !Char.GetComponent<ISO_Character>().isHoldF)
                    {
                        if (!Char.GetComponent<ISO_Character>().isHoldReady)
                        {
                            Char.GetComponent<ISO_Character>().isHoldReady = true;
                            FReady = true;
                            OrigFrontArm = Char.GetComponent<ISO_Character>().ArmFront;
                            FrontArmSit.GetComponent<SpriteRenderer>().sprite = Char.GetComponent<ISO_Character>().ArmFrontHold;
                            FrontArmStand.GetComponent<SpriteRenderer>().sprite = Char.GetComponent<ISO_Character>().ArmFrontHold;
                        }

                    }
                    else if (this.gameObject.name == "BHP" && !Char.GetComponent<ISO_Character>().isHoldB && !Char.GetComponent<ISO_Character>().isHoldReady)
                    {
                        Char.GetComponent<ISO_Character>().isHoldReady = true;
                        BReady = true;
                        OrigBackArm = Char.GetComponent<ISO_Character>().ArmBack;
                        BackArmSit.GetComponent<SpriteRenderer>().sprite = Char.GetComponent<ISO_Character>().ArmBackHold;
                        BackArmStand.GetComponent<SpriteRenderer>().sprite = Char.GetComponent<ISO_Character>().ArmBackHold;
                    }
                }
            }


        }
    }

    private void Update()
    {
        //in case the key doesnt trigger holdable
        if(Enter)
        {
           // Runs once when the entered collider was destroyed without an exit event; for the arm
           // this zone made ready that holds nothing now, the hold and ready flags are cleared and
           // the arm reset.
           if(!currcol)
            {

                Debug.Log("hereupdate");
                Enter = false;
                // A child under the zone means ISO_Holdables has already parented an item here, so
                // the arm stays in the hold pose.
                if (this.gameObject.name == "FHP" && FReady && transform.childCount == 0)
                {
                    Char.GetComponent<ISO_Character>().isHoldF = false;

                    Char.GetComponent<ISO_Character>().isHoldReady = false;
                    FReady = false;

                    FrontArmSit.GetComponent<SpriteRenderer>().sprite = Char.GetComponent<ISO_Character>().ArmFront;
                    FrontArmStand.GetComponent<SpriteRenderer>().sprite = Char.GetComponent<ISO_Character>().ArmFront;

                }
                else if (this.gameObject.name == "BHP" && BReady && transform.childCount == 0)
                {
                    Char.GetComponent<ISO_Character>().isHoldB = false;
                    Char.GetComponent<ISO_Character>().isHoldReady = false;
                    BReady = false;
                    BackArmSit.GetComponent<SpriteRenderer>().sprite = Char.GetComponent<ISO_Character>().ArmBack;
                    BackArmStand.GetComponent<SpriteRenderer>().sprite = Char.GetComponent<ISO_Character>().ArmBack;
                }
            }
        }
    }

    private void OnTriggerExit2D(Collider2D col)
    {
        if (col.gameObject.tag == "furniture" || col.gameObject.tag == "Food" || col.gameObject.tag == "drinking")
        {
            //if this is a character item
            if (col.GetComponent<ISO_Holdables>())
            {
                // Skipped when no tagged entry is pending, for example after Update has already
                // handled a destroyed collider.
                if (Enter)
                {
                    // Arm is only lowered if the hand did not take the item; a held item stays
                    // raised. The shared isHoldReady is cleared only by the zone that set it.
                    if (this.gameObject.name == "FHP" && !Char.GetComponent<ISO_Character>().isHoldF)
                    {

                        if (FReady) Char.GetComponent<ISO_Character>().isHoldReady = false;
                        FReady = false;

                        // Example: a clicked cup is dragged into FHP and out again without
                        // release. isHoldF stays false, so FReady is cleared and both front arm
                        // sprites revert.
                        FrontArmSit.GetComponent<SpriteRenderer>().sprite = Char.GetComponent<ISO_Character>().ArmFront;
                        FrontArmStand.GetComponent<SpriteRenderer>().sprite = Char.GetComponent<ISO_Character>().ArmFront;
                    }
                    else if (this.gameObject.name == "BHP" && !Char.GetComponent<ISO_Character>().isHoldB)
                    {

                        if (BReady) Char.GetComponent<ISO_Character>().isHoldReady = false;
                        BReady = false;
                        BackArmSit.GetComponent<SpriteRenderer>().sprite = Char.GetComponent<ISO_Character>().ArmBack;
                        BackArmStand.GetComponent<SpriteRenderer>().sprite = Char.GetComponent<ISO_Character>().ArmBack;
                    }
                }

            }
            else if (col.GetComponent<ISO_Food>())
            {
                if (Enter)
                {
                    // Food items follow the same lowering rules as holdables.
                    if (this.gameObject.name == "FHP" && !Char.GetComponent<ISO_Character>().isHoldF)
                    {

                        if (FReady) Char.GetComponent<ISO_Character>().isHoldReady = false;
                        FReady = false;

                        FrontArmSit.GetComponent<SpriteRenderer>().sprite = Char.GetComponent<ISO_Character>().ArmFront;
                        FrontArmStand.GetComponent<SpriteRenderer>().sprite = Char.GetComponent<ISO_Character>().ArmFront;
                    }
                    else if (this.gameObject.name == "BHP" && !Char.GetComponent<ISO_Character>().isHoldB)
                    {

                        if (BReady) Char.GetComponent<ISO_Character>().isHoldReady = false;
                        BReady = false;
                        BackArmSit.GetComponent<SpriteRenderer>().sprite = Char.GetComponent<ISO_Character>().ArmBack;
                        BackArmStand.GetComponent<SpriteRenderer>().sprite = Char.GetComponent<ISO_Character>().ArmBack;
                    }
                }
            }
            // Cleared on any tagged exit, including one where neither hand branch ran, so a second
            // tagged collider still inside the zone no longer counts as entered.
            Enter = false;
        }
    }
}
