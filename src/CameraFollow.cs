using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    [SerializeField]
    private GameObject player;

    private Vector3 offset;

    // Start is called before the first frame update
    void Start()
    {
        // Fixes the camera at z = -25 so the 2D scene stays in front of it.
        transform.position = new Vector3(player.transform.position.x, player.transform.position.y, -25f);

        // Offset is taken after positioning, so x and y come out 0 and only the depth remains.
        offset = transform.position - player.transform.position;
    }

    // Update is called once per frame
    void LateUpdate()
    {
        // Runs in LateUpdate so the player has finished moving this frame before the camera
        // follows.
        transform.position = player.transform.position + offset;
    }
}
