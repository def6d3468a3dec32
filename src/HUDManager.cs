/*
 * Copies the player's public state into UI widgets: the score, a capacity readout, the current
 * message with its colour, and a health sprite. Refresh runs once in Start and again in every
 * Update. The HUD follows the player by reading those fields each frame, not through events.
 */
using UnityEngine;
using UnityEngine.UI;

public class HUDManager : MonoBehaviour
{
    //References to objects utilising HUD data
    public Player player;
    public Text scoreText;
    public Text passengerCountText;
    public Text messageText;
    public Image healthBar;
    public Sprite[] healthSprites;

    // Start is called before the first frame update
    void Start()
    {
        Refresh();
    }

    // Update is called once per frame
    void Update()
    {
        Refresh();
    }

    public void Refresh()
    {
        scoreText.text = player.score.ToString();

        SetHealthBar();

        passengerCountText.text = "Capacity " + player.passengersOnBoard.ToString() + "/" + player.maxPassengers.ToString();

        messageText.text = player.messageText;
        messageText.color = player.messageColour;
    }

    private void SetHealthBar()
    {
        // Health 1, 2 and 3 map to sprite indices 0, 1 and 2, so healthSprites needs at least
        // three entries. Any other value, including 0, leaves the previous sprite showing.
        switch (player.currentHealth)
        {
            case 1:
                healthBar.sprite = healthSprites[0];
                break;
            case 2:
                healthBar.sprite = healthSprites[1];
                break;
            case 3:
                healthBar.sprite = healthSprites[2];
                break;
            default:
                break;
        }
    }
}
