/*
 * Switches a dragged drink between its Filled, Drinkanim and Empty child objects while it overlaps
 * this trigger. A drink that enters while being dragged shows the drinking animation and starts a
 * timer; if it stays 2.45 seconds it turns Empty and an analytics event fires. Leaving the
 * trigger, or releasing the drink, stops the timer and restores Filled, and a release also slides
 * the drink downward. The fields coro, drink and isDrinking together track the one drink in
 * progress.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DrinkingAction : MonoBehaviour
{
    Coroutine coro;
    bool isDrinking;
    GameObject drink;
    /// <summary>
    /// Waits the length of one drink, then swaps to Empty; stopping this coroutine first keeps the
    /// drink from finishing.
    /// </summary>
    public IEnumerator drinkfull(GameObject obj)
    {
        yield return new WaitForSeconds(2.45f);
        switchToEmpty(obj);
    }

    /// <summary>
    /// Runs ten steps, with timer going from 0 to 0.9, each waiting 0.01 seconds; the target is
    /// recomputed from the already moved position, so the drop grows past a plain 0.6 lerp.
    /// </summary>
    IEnumerator droptofeet(GameObject dropthis)
    {
        float timer = 0;
        // Picked once, so the item drifts sideways in one direction throughout the drop.
        float randval = Random.Range(-0.3f, 0.3f);
        Vector2 pos = dropthis.transform.position;
        do
        {
            dropthis.transform.position = Vector2.Lerp(pos, new Vector2(dropthis.transform.position.x + randval, dropthis.transform.position.y - 0.6f), timer);
            timer += 0.1f;
            yield return new WaitForSeconds(0.01f);

        }
        while (timer < 1);
    }
    // Update is called once per frame
    void Update()
    {
        if (isDrinking)
        {
            // A release mid-drink is handled here rather than in OnTriggerExit2D, whose check
            // needs the drink to still be held.
            if (drink.GetComponent<DragDropFood>().isClicked != true)
            {
                isDrinking = false;
                switchToFilled(drink);
                // isDrinking stays true after drinkfull finishes, so a finished drink also lands
                // here on release; switchToFilled then changes nothing because Drinkanim is
                // already hidden.
                StopCoroutine(coro);
                StartCoroutine(droptofeet(drink));
                
            }

        }
    }



    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.tag == "drinking")
        {
            // Drinking starts only while a DragDropFood drink is being dragged; a drink dropped
            // onto the trigger, or another kind of drinking item, does nothing.
            if (col.gameObject.GetComponent<DragDropFood>() && col.gameObject.GetComponent<DragDropFood>().isClicked)
            {
                // A drink still being drunk here goes back to Filled before the new one starts.
                if (isDrinking)
                {
                    switchToFilled(drink);
                    StopCoroutine(coro);
                }
                switchToDrink(col.gameObject);
                coro = StartCoroutine(drinkfull(col.gameObject));
                drink = col.gameObject;
                isDrinking = true;
            }

        }


    }

    void OnTriggerExit2D(Collider2D col)
    {

        if (col.gameObject.tag == "drinking")
        {
            // The isDrinking check means StopCoroutine is only reached after a coroutine has been
            // stored in coro.
            if (col.gameObject.GetComponent<DragDropFood>() && col.gameObject.GetComponent<DragDropFood>().isClicked && isDrinking)
            {
                isDrinking = false;
                switchToFilled(col.gameObject);
                StopCoroutine(coro);
            }

        }

    }
    /// <summary>
    /// Acts only if Filled is active, so calling it on an item already drinking or empty changes
    /// nothing.
    /// </summary>
    public void switchToDrink(GameObject obj)
    {
        for (int i = 0; i < obj.transform.childCount; i++)
        {
            if (obj.transform.GetChild(i).gameObject.name == "Filled")
            {
                if (obj.transform.GetChild(i).gameObject.activeSelf == true)
                {
                    obj.transform.GetChild(i).gameObject.SetActive(false);

                    for (int j = 0; j < obj.transform.childCount; j++)
                    {
                        if (obj.transform.GetChild(j).gameObject.name == "Drinkanim")
                        {
                            obj.transform.GetChild(j).gameObject.SetActive(true);
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Acts only if Drinkanim is active, so once the drink is Empty this changes nothing.
    /// </summary>
    public void switchToFilled(GameObject obj)
    {
        for (int i = 0; i < obj.transform.childCount; i++)
        {
            if (obj.transform.GetChild(i).gameObject.name == "Drinkanim")
            {
                if (obj.transform.GetChild(i).gameObject.activeSelf == true)
                {
                    obj.transform.GetChild(i).gameObject.SetActive(false);

                    for (int j = 0; j < obj.transform.childCount; j++)
                    {
                        if (obj.transform.GetChild(j).gameObject.name == "Filled")
                        {
                            obj.transform.GetChild(j).gameObject.SetActive(true);
                        }
                    }
                }
            }
        }
    }

    public void switchToEmpty(GameObject obj)
    {
        for (int i = 0; i < obj.transform.childCount; i++)
        {
            if (obj.transform.GetChild(i).gameObject.name == "Drinkanim")
            {
                if (obj.transform.GetChild(i).gameObject.activeSelf == true)
                {
                    // Logged only on the Drinkanim-to-Empty change, so each finished drink reports
                    // once.
                    Stub.LogEvent("Drink_Finished", "Drink_Name", obj.name);
                    obj.transform.GetChild(i).gameObject.SetActive(false);

                    for (int j = 0; j < obj.transform.childCount; j++)
                    {
                        if (obj.transform.GetChild(j).gameObject.name == "Empty")
                        {
                            obj.transform.GetChild(j).gameObject.SetActive(true);
                        }
                    }
                }
            }
        }
    }
}
