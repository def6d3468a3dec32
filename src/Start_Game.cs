/*
 * Offers two public methods: one loads the Help_Screen 1 scene, and the other quits the
 * application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Start_Game : MonoBehaviour
{
    public void PlayGame()
    {
        SceneManager.LoadScene("Help_Screen 1");
    }

    public void QuitGame()
    {
        Application.Quit();
    }
  }
