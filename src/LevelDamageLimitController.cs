/*
 * Restarts the level once room integrity falls to DamageObjective or below. On the first such
 * frame it plays the destroy sound, marks roomDestroyed and disables the room, and the scene
 * reloads after RestartDelay seconds. ObjectiveBase reads roomDestroyed to stop exit checks and
 * can overwrite DamageObjective in its Start.
 */
using UnityEngine.SceneManagement;
using UnityEngine;

public class LevelDamageLimitController : MonoBehaviour {

    [Range(1,100)]
    public int DamageObjective;

    public bool DamageDisabled;

    public KeyCode RestartLevelKeyCode = KeyCode.R;

    public float RestartDelay;

    [HideInInspector]
    public bool roomDestroyed = false;
    public AudioClip roomDestroySound;
    public float roomDestroyVolume = 0.7f;

    private float _eldtime;

    private GameObject room;
    private RoomDamageHandler roomDamageHandler;
    private InputController inputController;

	private void Start () {

        room = GameObject.FindGameObjectWithTag("Room");
        roomDamageHandler = room.GetComponent<RoomDamageHandler>();

        if(DamageDisabled)
        {
            roomDamageHandler.disableFurnitureDamage();
        }

        inputController = GetComponent<InputController>();

	}

	private void LateUpdate () {

        if(roomDamageHandler.GetActualRoomIntegrity() <= DamageObjective)
        {
            // Called every frame while integrity is at or below the limit, so the delay keeps
            // accumulating; _eldtime is never reset because the reload starts from a fresh scene.
            PrepareToRestartScene();
        }

        if(Debug.isDebugBuild)
        {
            if (Input.GetKeyDown(RestartLevelKeyCode))
            {
                RestartScene();
            }
        }

	}

    /// <summary>
    /// Scales integrity above the limit to 0..100. For example, with DamageObjective 20 and
    /// integrity 60, (60-20)/(100-20) = 0.5 gives 50; integrity 100 gives 100, and integrity 15
    /// comes out negative and returns 0.
    /// </summary>
    public int getOverallPercentageDamage()
    {
        int actualIntegrity = roomDamageHandler.GetActualRoomIntegrity();
        if(!roomDamageHandler)
        {
            return 100;
        }

        if(actualIntegrity == 0)
        {
            return 0;
        }

        float valueToCalculate = actualIntegrity - DamageObjective;
        float percentOffset = 100 - DamageObjective;
        float percentageDamager = valueToCalculate / percentOffset;
        int result = (int)(percentageDamager * 100.0f);
        if(result <= 0)
        {
            return 0;
        }

        return result;
    }

    private void PrepareToRestartScene()
    {
        if (!roomDestroyed)
        {
            SoundPoolController.instance.playSound(roomDestroySound, roomDestroyVolume);
            roomDestroyed = true;
            roomDamageHandler.disableRoom();
        }

        _eldtime += Time.deltaTime;

        if(_eldtime >= RestartDelay)
        {
            RestartScene();
        }
    }

    private void RestartScene()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

}
