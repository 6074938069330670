/*
 * Cycles a set of child objects tagged "State" when the object is tapped, in a mode chosen by
 * Animation_Type. Start collects the tagged children in hierarchy order and, for the animated
 * modes, reads transition lengths from their Animator clips. OnPointerDown records the frame and
 * mouse position. OnPointerUp treats the release as a tap only if it is short and nearly still,
 * then advances the states. Animated modes disable the BoxCollider2D until the activatethis
 * coroutine finishes the transition, which blocks taps in between.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Rendering;


public class ISO_StateSwitch : MonoBehaviour,IPointerDownHandler, IPointerUpHandler {

    //enable disable switch state switch
    public enum AnimType
    {
        /// <summary>
        /// DisableEnableSwitch and OnOffSwitch track the current state by which child is active;
        /// SortingSwitch tracks it by which SortingGroup has sortingOrder 1.
        /// </summary>
        DisableEnableSwitch, SortingSwitch, OnOffSwitch, TapReturnSwitch, OnDragSwitch
    }

    List<GameObject> State;
    public AnimType Animation_Type;

    /// <summary>
    /// Set by Start for OnOffSwitch and TapReturnSwitch, replacing any value set in the Inspector.
    /// </summary>
    public float OnSwitchTiming, OffSwitchTiming, TapReturnTiming;

    int initcount;//initial frame count
    Vector2 initpos; //position holder for initial tap

    // Use this for initialization
    void Start ()
    {

        State = new List<GameObject>();
        //node instantiation
        for (int i = 0; i < transform.childCount; i++)
        {
            if(transform.GetChild(i).gameObject.tag=="State")
            {
                State.Add(transform.GetChild(i).gameObject);
            }
        }

       
        if(Animation_Type==AnimType.OnOffSwitch)
        {
            // Each timing is the length of the first clip on the first child's Animator minus 0.02
            // s, so a 0.5 s clip gives 0.48 s. State[2] is the forward transition and State[0] the
            // return one.
            OnSwitchTiming = State[2].transform.GetChild(0).GetComponent<Animator>().runtimeAnimatorController.animationClips[0].length - 0.02f;
            OffSwitchTiming= State[0].transform.GetChild(0).GetComponent<Animator>().runtimeAnimatorController.animationClips[0].length - 0.02f;
        }
        if (Animation_Type == AnimType.TapReturnSwitch)
        {
            // State[1] is the tap animation that plays before State[0] comes back.
            TapReturnTiming = State[1].transform.GetChild(0).GetComponent<Animator>().runtimeAnimatorController.animationClips[0].length - 0.02f;
        }




    }


    public void OnPointerDown(PointerEventData pointerEventData)
    {
        initcount = Time.frameCount;
        // The mouse position is used rather than the pointer event position, here and in
        // OnPointerUp.
        initpos = Input.mousePosition;
    }
    IEnumerator activatethis(GameObject activate,GameObject deactivate,float timebefore)
    {
        yield return new WaitForSeconds(timebefore);
        activate.SetActive(true);
        deactivate.SetActive(false);
        // Re-enables the collider that OnPointerUp turned off, so taps are accepted again only
        // after the transition.
        GetComponent<BoxCollider2D>().enabled = true;
    }
    public void OnPointerUp(PointerEventData pointerEventData)
    {

        // Elapsed time is estimated as frames times the current deltaTime: 12 frames at 0.016 s
        // gives 0.192 s, under 0.25, so with under 15 pixels of movement this counts as a tap.
        if (((Time.frameCount - initcount) * Time.deltaTime) < 0.25f
            && Vector2.Distance(Input.mousePosition, initpos) < 15f)
        {
            switch (Animation_Type)
            {
                // The first active state is turned off and the next one on, wrapping from last to
                // first. With three states and State[2] active, State[0] becomes active. If none
                // is active, nothing changes.
                case AnimType.DisableEnableSwitch://disable enable switch

                    //go through the states first
                    for (int i = 0; i < State.Count; i++)
                    {
                        //if it is at the last element access the first element each time
                        if (i == State.Count - 1)
                        {
                            if (State[i].activeSelf)
                            {
                                State[i].SetActive(false);
                                State[0].SetActive(true);
                                break;
                            }
                        }
                        //else go through one the list
                        else
                        {
                            if (State[i].activeSelf)
                            {
                                State[i].SetActive(false);
                                State[i + 1].SetActive(true);
                                break;
                            }
                        }

                    }

                    break;
                // Same cycle, but the front state is the one whose SortingGroup has sortingOrder
                // 1, so every state needs a SortingGroup.
                case AnimType.SortingSwitch://sorting Switch

                    for (int i = 0; i < State.Count; i++)
                    {
                        //if it is at the last element access the first element each time
                        if (i == State.Count - 1)
                        {
                            if (State[i].GetComponent<SortingGroup>().sortingOrder == 1)
                            {
                                State[i].GetComponent<SortingGroup>().sortingOrder = 0;
                                State[0].GetComponent<SortingGroup>().sortingOrder = 1;
                                break;
                            }
                        }
                        //else go through the list
                        else
                        {
                            if (State[i].GetComponent<SortingGroup>().sortingOrder == 1)
                            {
                                State[i].GetComponent<SortingGroup>().sortingOrder = 0;
                                State[i + 1].GetComponent<SortingGroup>().sortingOrder = 1;
                                break;
                            }
                        }
                    }

                    break;
                // With four states and State[1] active, State[2] plays for OnSwitchTiming, then
                // State[3] stays. With State[3] active, the last one, State[0] plays for
                // OffSwitchTiming, then State[1] returns.
                case AnimType.OnOffSwitch://on off switch

                    for (int i = 0; i < State.Count; i++)
                    {
                        //if it is at the last element access the first element each time
                        if (i == State.Count - 1)
                        {
                            if (State[i].activeSelf)
                            {
                                State[i].SetActive(false);
                                State[0].SetActive(true);
                                GetComponent<BoxCollider2D>().enabled = false;
                                StartCoroutine(activatethis(State[1], State[0], OffSwitchTiming));
                                break;
                            }

                        }
                        //else go through one the list
                        else
                        {
                            if (State[i].activeSelf)
                            {
                                State[i].SetActive(false);
                                State[i + 1].SetActive(true);


                                GetComponent<BoxCollider2D>().enabled = false;
                                StartCoroutine(activatethis(State[i + 2], State[i + 1], OnSwitchTiming));
                                break;
                            }

                        }

                    }

                    break;
                case AnimType.TapReturnSwitch://tap return switch

                    // Always shows State[1] for TapReturnTiming, then returns to State[0].
                    State[0].SetActive(false);
                    State[1].SetActive(true);



                    GetComponent<BoxCollider2D>().enabled = false;
                    StartCoroutine(activatethis(State[0], State[1], TapReturnTiming));


                    break;

                case AnimType.OnDragSwitch: //on drag Switch

                    break;
                default:
                    break;

            }

        }
    }
}
