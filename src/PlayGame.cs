/*
 * Button handlers that switch to the MainGame or HomeScreen scene by name and show the assigned
 * loading object as each load starts.
 */
using UnityEngine.SceneManagement;
using UnityEngine;
public class PlayGame : MonoBehaviour
{
    public GameObject loading;
    public void StartTheGame()
    {
        SceneManager.LoadScene("MainGame");
        loading.SetActive(true);
    }
    public void BackToHome()
    {
        SceneManager.LoadScene("HomeScreen");
        loading.SetActive(true);
    }
}
