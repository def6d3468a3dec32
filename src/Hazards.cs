using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Hazards : MonoBehaviour
{
    [SerializeField]
    private GameObject[] hazzards = new GameObject[2];

    [SerializeField]
    private GameObject hazardContainer;

    [SerializeField]
    private Player player;

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(hazzardSpawn());
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Spawns one hazard every 5 seconds while the container holds fewer than 10 children.
    /// </summary>
    IEnumerator hazzardSpawn()
    {
        // The condition is checked only between spawns, so once the container reaches 10 the
        // coroutine ends for good.
        while (hazardContainer.transform.childCount < 10)
        {
            //Get random hazard type and position near the player
            Vector3 randPos = new Vector3(
                Random.Range(player.transform.position.x + 1f, player.transform.position.x + 10f),
                Random.Range(player.transform.position.y + 1f, player.transform.position.y + 10f), 0f
                );

            // Integer Range excludes the upper bound, so this picks index 0 or 1 and the array
            // needs at least two entries.
            int randHazard = Random.Range(0, 2);

            //Create new hazard and set as child of container object
            GameObject newHazard = Instantiate(hazzards[randHazard], randPos, Quaternion.identity);

            newHazard.transform.parent = hazardContainer.transform;

            yield return new WaitForSeconds(5f);
        }
    }
}
