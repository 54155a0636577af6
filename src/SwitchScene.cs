/*
 * Loads scenes by name and stores the name of the scene being left in PlayerPrefs, so
 * LoadPreviousScene can return to it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SwitchScene : MonoBehaviour
{
    string prevScene;

    void Start()
    {
        prevScene = PlayerPrefs.GetString("PreviousScene");
    }

    public void SwitchTo(string sceneName)
    {
        // The name is saved before the load call, while the active scene is still the one being
        // left.
        PlayerPrefs.SetString("PreviousScene", SceneManager.GetActiveScene().name);
        SceneManager.LoadScene(sceneName);
    }

    public void LoadPreviousScene()
    {
        prevScene = PlayerPrefs.GetString("PreviousScene");
        SceneManager.LoadScene(prevScene);
    }
}
