/*
 * In Awake, moves every Furniture-tagged object except excludedTransform to its own random point
 * from spawnPoints.
 */
using UnityEngine;
using System.Collections.Generic;

public class RandomFurnitureSpawner : MonoBehaviour {
    public List<Transform> spawnPoints;
    public Transform excludedTransform;
    List<Transform> furnitures;
    // Use this for initialization
    void Awake() {
        furnitures = new List<Transform>();
        foreach (var furniture in GameObject.FindGameObjectsWithTag("Furniture")) {
            if (excludedTransform != null && furniture.transform == excludedTransform) {
                continue;
            }
            furnitures.Add(furniture.transform);
        }
        for (int i = 0; i < furnitures.Count; i++) {
            int randomIndex = Random.Range(0, spawnPoints.Count);
            furnitures[i].position = spawnPoints[randomIndex].position;
            // Used points are removed from the serialized list itself. There must be at least as
            // many points as furniture, and the list stays shorter for the rest of the run.
            spawnPoints.Remove(spawnPoints[randomIndex]);
        }
    }
}
