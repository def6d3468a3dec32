/*
 * Drives the boat. FixedUpdate turns input into thrust and rotation. Update caps the speed, times
 * out the boost, wraps the position around the play area, and switches scenes on death or Escape.
 * A rock or shark hit costs one health unless a shield absorbs it, and power-up triggers heal,
 * boost or shield the boat. Passenger counts, score, health and the message fields are public, so
 * Island can add passengers and HUDManager can display them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Player : MonoBehaviour
{
    [SerializeField]
    private Rigidbody2D rb;
    [SerializeField]
    private Camera cam;

    public int passengersOnBoard;
    public int maxPassengers = 15;
    public int passengersSaved;
    public int score;

    private float speed = 50f;
    private float turnSpeed = 5f;
    private float maxSpeed = 500f;
    private float powerUpTime = 10f;

    private bool hasPowerUp;
    private bool hasShield;

    public int currentHealth;
    private int maximumHealth;

    private Vector2 movement;

    public string messageText = "";
    public Color32 messageColour = new Color32(0, 0, 0, 255);

    // Start is called before the first frame update
    void Start()
    {
        maximumHealth = 3;

        currentHealth = 3;
    }

    // Update is called once per frame
    void Update()
    {
        // Input
        movement.x = Input.GetAxisRaw("Horizontal");
        movement.y = Input.GetAxisRaw("Vertical");

        //Sets max Speed
        if(rb.velocity.magnitude > maxSpeed)
        {
            // Rescales the velocity to exactly maxSpeed and keeps its direction. For example,
            // (600, 0) becomes (500, 0).
            rb.velocity = rb.velocity.normalized * maxSpeed;
        }

        //Power Up Check
        if(hasPowerUp == true)
        {
            if(powerUpTime > 0)
            {
                powerUpTime -= Time.deltaTime;
            }
            // The timer only counts down while a boost is active. Once it reaches zero or below,
            // speed and the speed cap return to 50 and 500.
            if(powerUpTime <= 0)
            {
                speed = 50f;
                maxSpeed = 500f;
                hasPowerUp = false;
            }
        }

        //Wrap Around Map
        if(transform.position.x < -50f)
        {
            // The wrap is asymmetric: below -50 the boat jumps to 50, and above 70 it jumps to
            // -50. The playable band therefore runs from -50 to 70 on each axis.
            transform.position = new Vector3(50f, transform.position.y, transform.position.z);
        }
        if(transform.position.x > 70f)
        {
            transform.position = new Vector3(-50f, transform.position.y, transform.position.z);
        }
        if (transform.position.y < -50f)
        {
            transform.position = new Vector3(transform.position.x, 50f, transform.position.z);
        }
        if (transform.position.y > 70f)
        {
            transform.position = new Vector3(transform.position.x, -50f, transform.position.z);
        }

        //Lose when Health = 0
        if(currentHealth <= 0)
        {
            // Collision callbacks lower health, and this check then loads Lose_Screen on the next
            // Update once health reaches 0.
            SceneManager.LoadScene("Lose_Screen");
        }

        //Pause
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            SceneManager.LoadScene("Pause_Screen");
        }
    }

    public void CollectPassengers()
    {
        passengersOnBoard += 1;
    }

    private void FixedUpdate()
    {
        //Boat Movement
        // Thrust is applied along the boat's own up axis, so forward follows its rotation.
        rb.AddRelativeForce(Vector3.up * Input.GetAxisRaw("Vertical") * speed);
        // Negating the horizontal axis makes right input (+1) turn clockwise, because positive 2D
        // rotation is counter-clockwise. The boat turns 5 degrees per physics step.
        rb.MoveRotation(rb.rotation + (-Input.GetAxisRaw("Horizontal") * turnSpeed));
    }

    private void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.tag == "Rock")
        {
            Debug.Log("Collided with Rock");

            //if boat has shield mute rock damage
            if (hasShield)
            {
                // A shield absorbs exactly one hit and is then gone.
                hasShield = false;
            }
            else
            {
                currentHealth -= 1;
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.tag == "PowerUp")
        {
            Debug.Log("Collided with power up");

            PowerUp powerUpInfo = collision.GetComponent<PowerUp>();
            Debug.Log(powerUpInfo.powerType.ToString());

            // Destroy is deferred to the end of the frame, so powerType can still be read below.
            Destroy(collision.gameObject);

            powerUpEffect(powerUpInfo.powerType);
        }

        if (collision.gameObject.tag == "Shark")
        {
            Debug.Log("Collided with Shark");

            //if boat has shield mute shark damage
            if (hasShield)
            {
                hasShield = false;
            }
            else
            {
                currentHealth -= 1;
            }
        }


        if (collision.gameObject.tag == "Drop-Off")
        {
            if (passengersOnBoard > 0)
            {
                passengersSaved += passengersOnBoard;
                // Score grows by one for each passenger delivered. With 7 aboard, both totals gain
                // 7 before the count resets to 0.
                score += passengersOnBoard;

                // The coroutine sets the text at once and clears it after five seconds. The colour
                // is set just after the text and stays.
                StartCoroutine(SetMessage(passengersOnBoard.ToString() + " Passengers Saved!"));
                messageColour = new Color32(255, 69, 0, 255);

                passengersOnBoard = 0;
            }
        }
    }

    private void powerUpEffect(POWERUPTYPE powerUp)
    {
        switch(powerUp)
        {
            case POWERUPTYPE.HEALTH:
                // Health never rises above maximumHealth, which is 3.
                if (currentHealth < maximumHealth)
                {
                    currentHealth += 1;
                }
                break;
            case POWERUPTYPE.BOOST:
                hasPowerUp = true;
                speed = 75f;
                maxSpeed = 750f;
                // Taking another boost while one is running resets the timer to 10 seconds instead
                // of adding to it.
                powerUpTime = 10f;

                break;
            case POWERUPTYPE.SHIELD:
                // A second shield while one is held changes nothing, and the shield still absorbs
                // only one hit.
                hasShield = true;
                break;
            default:
                break;

        }

    }

    private IEnumerator shieldActive()
    {
        yield return new WaitForSeconds(5);
    }

    public IEnumerator SetMessage(string text)
    {
        messageText = text;

        yield return new WaitForSeconds(5f);

        // This clears whatever message is current when the wait ends, even one written during the
        // five seconds.
        messageText = "";
    }
}
