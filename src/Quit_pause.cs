/*
 * Exposes one public method that asks the application to quit.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Quit_pause : MonoBehaviour
{

    public void QuitGame()
    {
        Application.Quit();
    }
}
