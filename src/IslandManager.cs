using UnityEngine;

public class IslandManager : MonoBehaviour
{
    [SerializeField]
    private GameObject[] islandPrefab;

    [SerializeField]
    private Player player;

    // Start is called before the first frame update
    void Start()
    {
        // Places 15 islands; Range(0, 3) needs at least three prefabs in islandPrefab.
        for (int i = 0; i < 15; i++)
        {
            int randPre = Random.Range(0, 3);

            Vector3 randPos = new Vector3(Random.Range(-45f, 65f), Random.Range(-45f, 65f), 0f);

            GameObject newIsland = Instantiate(islandPrefab[randPre], randPos, Quaternion.identity);

            newIsland.transform.parent = transform;

            // Assigned after Instantiate, so Island.Start's own Find lookup later overwrites it
            // with the object named "Player".
            newIsland.GetComponent<Island>().playerObject = player;
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
