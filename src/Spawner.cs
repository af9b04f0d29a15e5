using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// Every spawnTimer seconds, instantiates a prefab different from the previous one and destroys it
/// after timeToKill.
/// </summary>
public class Spawner : MonoBehaviour {

    public List<GameObject> objectsToSpawn;
    public float spawnTimer;
    public float timeToKill;

    //custom
    public bool spawnFromStart;
    private int previousSpawnIndex = 0;

	// Use this for initialization
	void Start () {

        previousSpawnIndex = 0;
        if(spawnFromStart)
        {
            // The start spawn is never passed to killTimeCoroutine, so it is never destroyed.
            pickObjectToSpawn();
        }

        StartCoroutine(spawnObject());
	}

    IEnumerator spawnObject()
    {
        yield return new WaitForSeconds(spawnTimer);
        var o = pickObjectToSpawn();
        StartCoroutine(killTimeCoroutine(o));
        // Each coroutine starts the next one instead of looping, and it runs until stopSpawner is
        // called.
        StartCoroutine(spawnObject());
    }

    IEnumerator killTimeCoroutine(GameObject o)
    {
        yield return new WaitForSeconds(timeToKill);
        Destroy(o);
    }
	
	// Update is called once per frame
	void Update () {
        
	}

    private GameObject pickObjectToSpawn()
    {

        //one object
        if(objectsToSpawn.Count == 1)
        {
            // With a single prefab, the exclusion pick is skipped, because it would have no other
            // index to choose.
            return (Instantiate(objectsToSpawn[0], transform.position, Quaternion.identity));
        }

        // The first pick excludes index 0, since previousSpawnIndex starts at 0.
        //get random while not same as previous
        var index = RandHelpers.getRandomNumberExcluded(objectsToSpawn.Count, previousSpawnIndex);

        var o = Instantiate(objectsToSpawn[index], transform.position, Quaternion.identity);
        previousSpawnIndex = index;

        return (o);
        
    }

    //smart disable goodluck
    public void stopSpawner()
    {
        StopAllCoroutines();
    }
}
