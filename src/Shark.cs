using UnityEngine;

public class Shark : MonoBehaviour
{
    [SerializeField]
    private float despawnTime;

    // Start is called before the first frame update
    void Start()
    {
        // Each shark gets a random lifetime between 10 and 45 seconds.
        despawnTime = Random.Range(10f, 45f);
    }

    // Update is called once per frame
    void Update()
    {
        Destroy(this.gameObject, despawnTime);
    }
}
