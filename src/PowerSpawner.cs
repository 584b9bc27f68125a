/*
 * A singleton that keeps up to maxActive power-up pickups in the scene. One coroutine at a time
 * waits a random time between minSpawnTime and maxSpawnTime, places a random prefab at a random
 * spawn point, counts it, and starts the next one while below the cap. A null spawnRoutine means
 * no spawn is pending.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PowerSpawner : MonoBehaviour {
    public static PowerSpawner Instance { get; private set; }

    public GameObject[] powers;
    public Transform[] spawnPoints;

    public int maxActive;
    public float minSpawnTime;
    public float maxSpawnTime;

    private int activePowerUps;
    private Coroutine spawnRoutine;

    void Awake() {
        // Each Awake overwrites Instance, so the most recently woken spawner wins.
        Instance = this;
    }

    void Start() {
        spawnRoutine = StartCoroutine(SpawnRoutine());
    }

    public void OnPickup() {
        activePowerUps--;

        // A restart is needed only when the count has just dropped from the cap. For example, with
        // maxActive 3, the count goes from 3 to 2 while no routine is pending. Below that, the
        // chain is still running.
        if (activePowerUps == maxActive - 1 && spawnRoutine == null) {
            spawnRoutine = StartCoroutine(SpawnRoutine());
        }
    }

    IEnumerator SpawnRoutine() {
        yield return new WaitForSeconds(Random.Range(minSpawnTime, maxSpawnTime));

        SpawnPower();

        activePowerUps++;
        // Cleared before TrySpawnNext so its null check does not see this finishing routine as
        // pending.
        spawnRoutine = null;
        TrySpawnNext();
    }

    void SpawnPower()
    {
        Vector3 pos = spawnPoints[Random.Range(0, spawnPoints.Length)].position;
        GameObject prefab = powers[Random.Range(0, powers.Length)];
        var power = Instantiate(prefab, pos, Quaternion.identity);
        // Copying the prefab name drops Unity's clone suffix, so SkillManager can look up the
        // skill by the orb's name.
        power.name = prefab.name;
    }

    void TrySpawnNext() {
        if (spawnRoutine != null) {
            return;
        }

        if (activePowerUps < maxActive) {
            spawnRoutine = StartCoroutine(SpawnRoutine());
        }
    }
}
