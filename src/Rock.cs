using UnityEngine;

public class Rock : MonoBehaviour
{
    [SerializeField]
    private float despawnTime;

    // Start is called before the first frame update
    void Start()
    {
        despawnTime = 20f;
    }

    // Update is called once per frame
    void Update()
    {
        // Re-scheduled every frame, so the timer keeps being reset in the same way as PowerUp.
        Destroy(this.gameObject, despawnTime);
    }
}
