/*
 * Turns furniture hitting a wall into a deathmatch score. The first furniture hit sets the shared
 * static scored flag, breaks the furniture into chunks, plays a crash and reports the furniture's
 * side to the controller. A further hit before this wall's restart delay runs out reports NONE
 * instead. The flag stays set through the reload until the next scene finishes loading.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class DeathmatchWallScoreController : MonoBehaviour {
    public static bool scored {
        get;
        private set;
    }

    DeathmatchController controller;
    /// <summary>
    /// This is copied from the controller at Start and counts down only while scored. Once it
    /// reaches 0, later hits are ignored.
    /// </summary>
    float dmRestartDelay;

    // Use this for initialization
    void Start() {
        // The handler is added on every Start and removes itself after the next load has reset
        // the score flag.
        SceneManager.sceneLoaded += OnSceneIsLoaded;
        controller = GameObject.FindGameObjectWithTag("GameController").GetComponent<DeathmatchController>();
        dmRestartDelay = controller.restartDelay;
    }

    void OnCollisionEnter2D(Collision2D coll) {

        triggerCollision(coll.gameObject);
    }

    void OnTriggerEnter2D(Collider2D coll) {

        triggerCollision(coll.gameObject);
    }

    // Update is called once per frame
    void Update() {
        if (scored) {
            dmRestartDelay -= Time.deltaTime;
        }
    }

    void triggerCollision(GameObject collObject) {
        if (dmRestartDelay <= 0)
            return;

        if (collObject.gameObject.GetComponent<DeathmachFurnitureController>() == null) {
            return;
        }

        DeathmachFurnitureController furniture = collObject.gameObject.GetComponent<DeathmachFurnitureController>();

        // Example with restartDelay 2: one piece hits at 0 s and scores its side, another hits at
        // 1.5 s and reports NONE, and hits after 2 s do nothing.
        if (collObject.tag == "Furniture" && !scored) {

            furniture.enableChunks();
            PlayerColorEnum scoredColor = collObject.gameObject.GetComponent<DeathmachFurnitureController>().playerSide;
            scored = true;

            SoundPoolController.instance.playSound(furniture.getRandomCrash(), false);

            controller.preResetBoard(scoredColor);
        } else if (collObject.tag == "Furniture" && scored) {

            StopAllCoroutines();
            collObject.gameObject.GetComponent<DeathmachFurnitureController>().enableChunks();

            if (collObject.gameObject.GetComponent<DeathmachFurnitureController>() == null) {
                return;
            }
            SoundPoolController.instance.playSound(furniture.getRandomCrash(), false);
            controller.preResetBoard(PlayerColorEnum.NONE);

        }
    }

    void OnSceneIsLoaded(Scene scene, LoadSceneMode mode) {
        scored = false;
        SceneManager.sceneLoaded -= OnSceneIsLoaded;
    }
}
