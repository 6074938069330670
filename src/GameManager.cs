/*
 * Scene controller that reveals the main camera after a delay, keeps a list of ids for items
 * currently held, and runs the rewarded-ad unlock of extra characters. The first instance
 * registers itself in Awake and later copies destroy themselves. Callers add and remove held ids
 * through addPoint and removePoint, and every frame Update copies whether the list is non-empty
 * into the camera's CamManager.isClicked, so zooming is off while anything is held. The unlock
 * state lives in PlayerPrefs under watchedad, read in Start and startcam and set to 1 by
 * UnlockCharacters.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    public GameObject maincam;
    public GameObject unlockButton;
    public GameObject Popup;
    #region Surprise

    public GameObject FinishUnlock;
    public GameObject[] newChars;
    /// <summary>
    /// Ids of currently held items; addPoint does not check for duplicates, so one id added twice
    /// is stored twice.
    /// </summary>
    public List<float> checkpoint;
    public GameObject loader;
    static GameManager instance;
    public static GameManager Instance
    {
        get { return instance; }
    }

    IEnumerator stopanim()
    {
        yield return new WaitForSeconds(2);

        FinishUnlock.SetActive(false);
    }
    #endregion
    /// <summary>
    /// A destroyed former instance tests false, so a new GameManager takes over; a second live one
    /// removes its whole GameObject and leaves the first in place.
    /// </summary>
    void Awake()
    {
        if (instance)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        #region Surprise
        // On first run the key is created as 0, which startcam later reads to show the unlock
        // button; a stored 1 re-enables the unlocked characters on every launch.
        if (PlayerPrefs.HasKey("watchedad"))
        {
            if (PlayerPrefs.GetInt("watchedad") == 1)
            {
                for (int i = 0; i < newChars.Length; i++)
                {
                    newChars[i].SetActive(true);
                }
            }
        }
        else
        {
            PlayerPrefs.SetInt("watchedad", 0);
        }
        #endregion

        // Started by name, so it can also be stopped by the string "startcam".
        StartCoroutine("startcam");
    }


    public Text txt;
    /// <summary>
    /// Fades text in over 0.5 s, holds for duration seconds, fades out over 0.5 s, then hides it; a
    /// duration of 2 gives about three seconds in total.
    /// </summary>
    void showToast(string text, int duration)
    {
        StartCoroutine(showToastCOR(text, duration));
    }

    private IEnumerator showToastCOR(string text, int duration)
    {
        Color originalColor = txt.color;

        txt.text = text;
        txt.enabled = true;

        //Fade in
        yield return fadeInAndOut(txt, true, 0.5f);

        //Wait for the duration
        float counter = 0;
        while (counter < duration)
        {
            counter += Time.deltaTime;
            yield return null;
        }

        //Fade out
        yield return fadeInAndOut(txt, false, 0.5f);

        txt.enabled = false;
        // The fades overwrite txt.color, so the colour saved at the start is put back for the next
        // toast.
        txt.color = originalColor;
    }

    /// <summary>
    /// Steps alpha by Time.deltaTime each frame until counter reaches duration; the last frame can
    /// overshoot, but Mathf.Lerp clamps its t to 1 so alpha ends at b.
    /// </summary>
    private IEnumerator fadeInAndOut(Text targetText, bool fadeIn, float duration)
    {
        //Set Values 
        float a, b;
        if (fadeIn)
        {
            a = 0f;
            b = 1f;
        }
        else
        {
            a = 1f;
            b = 0f;
        }

        Color currentColor = Color.clear;
        float counter = 0f;

        while (counter < duration)
        {
            counter += Time.deltaTime;
            float alpha = Mathf.Lerp(a, b, counter / duration);

            targetText.color = new Color(currentColor.r, currentColor.g, currentColor.b, alpha);
            yield return null;
        }
    }

    IEnumerator startcam()
    {
        
        yield return new WaitForSeconds(4.9f);
        maincam.SetActive(true);
        #region Surprise
        // The button appears only if it is assigned and watchedad is present and 0; Start has
        // already created the key on a first run.
        if (unlockButton)
        {
            if (PlayerPrefs.HasKey("watchedad"))
            {
                if (PlayerPrefs.GetInt("watchedad") == 0)
                {
                    unlockButton.SetActive(true);
                }
            }
        }
        #endregion
    }

    public void addPoint(float pointID)
    { 
        checkpoint.Add(pointID);
    }
    public void removePoint(float pointID)
    {
        for (int i = 0; i < checkpoint.Count; i++)
        {
            if (checkpoint[i] == pointID)
            {
                checkpoint.RemoveAt(i);
            }
        }

    }

    /// <summary>
    /// Returns true exactly when the held-id list is empty.
    /// </summary>
    public bool NothingHeld()
    {
        if(checkpoint.Count == 0)
        {
            return true;
        }
        else if(checkpoint.Count >0)
        {

            return false;
        }
        return false; 
    }

    #region Surprise

    public void ShowPopup()
    {
        Popup.SetActive(true);
        unlockButton.SetActive(false);
        Stub.LogEvent("ShowPopupUnlock", "ShowedPopUpUnlock");
    }

    public void HidePopup()
    {
        Popup.SetActive(false);
        unlockButton.SetActive(true);
    }

    /// <summary>
    /// Looks RewardedAds up by name on each call; if it is missing, the request only logs.
    /// </summary>
    public void StartAd()
    {

        if (GameObject.Find("RewardedAds"))
        {
            Debug.Log("Found!!");
            GameObject.Find("RewardedAds").GetComponent<GoogleMobileAdsDemoScript>().UserOptToWatchAd();
        }
        else
        {
            Debug.Log("Not Found!");

        }
    }

    /// <summary>
    /// Saves the unlock before changing the scene, shows the new characters and plays FinishUnlock,
    /// which stopanim hides after two seconds.
    /// </summary>
    public void UnlockCharacters()
    {
        PlayerPrefs.SetInt("watchedad", 1);
        Stub.LogEvent("WatchedAdSuccess","WatchedAdSuccessfully");
        for (int i = 0; i < newChars.Length; i++)
        {
            newChars[i].SetActive(true);
        }
        HidePopup();
        // HidePopup turns unlockButton back on, so it has to be switched off again after that
        // call.
        unlockButton.SetActive(false);
        FinishUnlock.SetActive(true);
        loader.SetActive(false);
        StartCoroutine("stopanim");
    }

    public void TriggerToast()
    {
        // Switching the loader off then on re-runs its OnEnable, restarting whatever it shows.
        loader.SetActive(false);
        loader.SetActive(true);
    }
    #endregion

    // Update is called once per frame
    void Update()
    {
        //check is anything is being held. Disable zoom.
        #region noclick
        if (checkpoint.Count > 0)
        {
            maincam.GetComponent<CamManager>().isClicked = true;
        }
        else if (checkpoint.Count == 0)
        {
            maincam.GetComponent<CamManager>().isClicked = false;
        }
        #endregion
    }
}
