using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    public static GameManager instance;

    /// <summary>
    /// Keeps one manager alive across scene loads; a later duplicate destroys itself.
    /// </summary>
    private void Awake()
    {
        //Saves the Manager and does not destroy it on game reset
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
        // Also runs for a duplicate that was just destroyed; destruction takes effect at the end
        // of the frame.
        DontDestroyOnLoad(gameObject);
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Debug.Log("Pause Menu");
        }
    }

    private void ControlScreen()
    {
        SceneManager.LoadScene("Control_screen");
    }

    private void HelpScreen()
    {
        SceneManager.LoadScene("Help_screen");
    }

}
