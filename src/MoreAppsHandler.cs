/*
 * Shows the more-apps thumbnail on this object's canvas for the current scene, and offers a
 * rate-us dialog that, when accepted, counts the acceptance in PlayerPrefs and opens the store
 * page.
 */
using BrivaRex;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class MoreAppsHandler : MonoBehaviour
{
    const string RATEUS_COUNT = "RATEUS_COUNT";
    // Use this for initialization
    void Start()
    {
        PluginManager.Instance.moreAppsThumb.DisplayMoreAppsThumb(GetComponent<Canvas>(), SceneManager.GetActiveScene().buildIndex);
    }

    public void ShowRateUsDialog()
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            // Shown only when a network is reachable; on accept the counter goes from 0 to 1 the
            // first time and is saved before the store page opens.
            PluginManager.Instance.ui.ShowRateUsDialog((open) =>
            {
                if (open)
                {
                    float c = PlayerPrefs.GetFloat(RATEUS_COUNT, 0);
                    PlayerPrefs.SetFloat(RATEUS_COUNT, ++c);
                    Debug.Log("c: " + c);
                    Application.OpenURL(BrivaRexConfig.APP_STORE_URL);
                    CheckRateUsCount();
                    PlayerPrefs.SetString("RATE_THE_APP", "RATE_THE_APP");
                }
            }, true);
        }

    }
    private void CheckRateUsCount()
    {
    }
}
