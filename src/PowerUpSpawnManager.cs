/*
 * Spawns one random power-up prefab every five seconds, without end, at a random point in a square
 * around the player, and parents each one under a container object. Start sets a 60-unit square
 * (±30), and Update replaces it every frame with a 20-unit square (±10). The coroutine runs to its
 * first wait inside Start, so the first spawn uses the wider Start bounds and later spawns use the
 * Update bounds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PowerUpSpawnManager : MonoBehaviour
{
    [SerializeField]
    private GameObject[] powerupPrefabs;

    [SerializeField]
    private GameObject powerUpContainer;

    [SerializeField]
    private Player player;

    private int maxPowerUpCount;

    Vector2 spawnMax;
    Vector2 spawnMin;

    // Start is called before the first frame update
    void Start()
    {
        spawnMin = new Vector2(player.transform.position.x - 30f, player.transform.position.y - 30f);
        spawnMax = new Vector2(player.transform.position.x + 30f, player.transform.position.y + 30f);

        StartCoroutine(SpawnPowerUpRoutine());
    }

    // Update is called once per frame
    void Update()
    {
        spawnMin = new Vector2(player.transform.position.x - 10f, player.transform.position.y - 10f);
        spawnMax = new Vector2(player.transform.position.x + 10f, player.transform.position.y + 10f);
    }

    IEnumerator SpawnPowerUpRoutine()
    {
        while (true)
        {
            Vector3 randPos = new Vector3(
                Random.Range(spawnMin.x, spawnMax.x), Random.Range(spawnMin.y, spawnMax.y), 0
                );

            // Integer Random.Range(0, 3) yields 0, 1 or 2, so powerupPrefabs needs at least three
            // entries.
            int randPre = Random.Range(0, 3);

            GameObject powerUp = Instantiate(powerupPrefabs[randPre], randPos, Quaternion.identity);

            powerUp.transform.parent = powerUpContainer.transform;

            yield return new WaitForSeconds(5f);
        }
    }
}
