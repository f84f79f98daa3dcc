/*
 * Loads scenes by name and quits the application. Time scale is reset to 1 first, so a scene
 * loaded from a paused state runs normally.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelManager_Script : MonoBehaviour
{
    public void LoadScene(string sceneName)
    {
        Time.timeScale = 1;
        if (string.IsNullOrWhiteSpace(sceneName))
        {
            Debug.LogWarning("Cannot load a scene with an empty name.");
            return;
        }

        SceneManager.LoadScene(sceneName);
    }

    public void ExitApplication()
    {
        Application.Quit();
    }
}
