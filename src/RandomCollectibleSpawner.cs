/*
 * Spreads collectibles over distinct random children of spawnersParent. The template itself moves
 * to one point and numberOfCollectiblesToSpawn - 1 copies fill other points. The objective
 * controller is then told to prepare them.
 */
using UnityEngine;
using System.Collections.Generic;

public class RandomCollectibleSpawner : MonoBehaviour {
    public Transform spawnersParent;
    public GameObject collectible;
    public int numberOfCollectiblesToSpawn;
    List<Transform> spawnPoints;

    CollectObjectsObjectiveController collectController;
    // Use this for initialization
    void Start() {
        collectController = GameObject.FindGameObjectWithTag("GameController").GetComponent<CollectObjectsObjectiveController>();
        spawnPoints = new List<Transform>();
        foreach (Transform spawner in spawnersParent) {
            spawnPoints.Add(spawner);
        }

        int randomIndex = Random.Range(0, spawnPoints.Count);

        collectible.transform.position = spawnPoints[randomIndex].transform.position;
        // Each used point is removed, so no two collectibles share one, which needs at least as
        // many points as collectibles. Example: five points and a count of 3 leave two points
        // empty.
        spawnPoints.Remove(spawnPoints[randomIndex]);


        for (int i = 0; i < numberOfCollectiblesToSpawn - 1; i++) {
            randomIndex = Random.Range(0, spawnPoints.Count);
            GameObject go = Instantiate(collectible, spawnPoints[randomIndex].transform.position, Quaternion.identity);
            go.transform.parent = transform;
            spawnPoints.Remove(spawnPoints[randomIndex]);
        }

        collectController.prepareCollectibles(true);
    }
}
