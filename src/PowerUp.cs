/*
 * Defines the three power-up kinds and a component that picks its lifetime by kind in Start: boost
 * 10 s, health 20 s, shield 30 s. In each Update it schedules its own destruction after that
 * lifetime. Player reads powerType when the boat touches the object.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public enum POWERUPTYPE
{
    BOOST, HEALTH, SHIELD
}

public class PowerUp : MonoBehaviour
{
    [SerializeField]
    public POWERUPTYPE powerType;

    private float despawnTime;

    // Start is called before the first frame update
    void Start()
    {
        switch (powerType)
        {
            case POWERUPTYPE.BOOST:
                despawnTime = 10f;
                break;
            case POWERUPTYPE.HEALTH:
                despawnTime = 20f;
                break;
            case POWERUPTYPE.SHIELD:
                despawnTime = 30f;
                break;
            default:
                break;
        }
    }

    // Update is called once per frame
    void Update()
    {
        Destroy(this.gameObject, despawnTime);
    }
}
