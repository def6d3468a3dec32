/*
 * Exposes one public method that replaces the current scene with Help_Screen.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Help_Button : MonoBehaviour
{

    public void LoadGame()
    {
        SceneManager.LoadScene("Help_Screen");
    }
}
