/*
 * Exposes one public method that replaces the current scene with Main_Menu.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class BacktoBed : MonoBehaviour
{
    public void BLoadGame()
    {
        SceneManager.LoadScene("Main_Menu");
    }
}
