/*
 * Holds a random number of people that the player picks up one at a time, at most one per second,
 * while staying inside the island's trigger. Boarding calls Player.CollectPassengers and writes
 * status text and colour into the player's public message fields, which the HUD displays. When the
 * count reaches zero, Update starts a coroutine that waits ten seconds and then refills it. The
 * isRepopulating flag stops a second coroutine from starting meanwhile.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Island : MonoBehaviour
{
    [SerializeField]
    private int noOfPeopleOn;

    private float boardTime = 1f;

    public Player playerObject;

    [SerializeField]
    private CircleCollider2D islandCollider;

    float canBoard;

    private bool isRepopulating;

    // Start is called before the first frame update
    void Start()
    {
        // Integer Random.Range excludes its upper bound, so the island holds 1 to 19 people.
        noOfPeopleOn = Random.Range(1, 20);

        transform.localScale = new Vector3(5f, 5f, 0f);

        // Start runs after the spawner assigns playerObject, so this lookup replaces that
        // reference with the object named Player.
        playerObject = GameObject.Find("Player").GetComponent<Player>();

        islandCollider = GetComponent<CircleCollider2D>();
    }

    // Update is called once per frame
    void Update()
    {
        if (noOfPeopleOn <= 0 && !isRepopulating)
        {
            isRepopulating = true;
            StartCoroutine(Repopulate());
        }
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            if (noOfPeopleOn > 0)
            {
                // canBoard is the earliest time the next boarding is allowed. It starts at 0, so
                // the first boarding happens on the first stay frame.
                if(Time.time > canBoard)
                {
                    boardPassengers();
                }
            }
            else if (noOfPeopleOn <= 0)
            {
                playerObject.messageText = "Island Clear!";
                playerObject.messageColour = new Color32(0, 0, 255, 255);
            }
        }

        if (collision.tag == "Island")
        {
            Debug.Log("Collided with other island");
            // An overlapping island jumps to a random point between 0 and 50 on each axis. It may
            // overlap again and move on a later frame.
            transform.position = new Vector2(Random.Range(0f, 50f), Random.Range(0f, 50f));
        }

        if(collision.tag == "Rock" || collision.tag == "Shark")
        {
            // Rocks and sharks inside the island are moved to a random point between 0 and 10 on
            // each axis.
            collision.transform.position = new Vector3(Random.Range(0f, 10f), Random.Range(0f, 10f));
        }
    }

    void boardPassengers()
    {
        // The cooldown is also set when the boat is full, so the full message refreshes at most
        // once a second.
        canBoard = Time.time + boardTime;

        if (playerObject.passengersOnBoard < playerObject.maxPassengers)
        {
            // The count shown is taken before this boarding reduces it.
            playerObject.messageText = "Extracting Survivors... \n" + noOfPeopleOn;
            playerObject.messageColour = new Color32(0, 0, 255, 255);

            playerObject.CollectPassengers();
            noOfPeopleOn -= 1;
            
        }
        else
        {
            playerObject.messageText = "Boat Full!";
            playerObject.messageColour = new Color32(255, 0, 0, 255);     
        }

        Debug.Log(noOfPeopleOn);
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            playerObject.messageText = "";
        }
    }

    private IEnumerator Repopulate()
    {
        Debug.Log("RePopulate");

        yield return new WaitForSeconds(10);

        noOfPeopleOn = Random.Range(1, 20);

        isRepopulating = false;
    }
}
