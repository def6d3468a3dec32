/*
 * Exposes one public method that replaces the current scene with SampleScene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Control_button : MonoBehaviour
{
    public void LoadGame()
    {
        SceneManager.LoadScene("SampleScene");
    }
}
