/*
 * Shared base for level objectives. Awake records the scene name and level info, and Start looks
 * up the exit, room, damage controller, menu and input objects by tag and adds a touch detector to
 * the player or players. Every Update decides whether the room is in the exit zone, freezing
 * players and furniture once it is, and otherwise handles pausing when fewer inputs than players
 * are connected. Subclasses call base.Update and then use IsInExitZone, loadNext, saveProgress and
 * isButtonPressed to end the level; Update depends on the lookups Start has done.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;
using UnityEngine;
using Com.LuisPedroFonseca.ProCamera2D;

public class ObjectiveBase : MonoBehaviour
{
    // Public

    public bool disableFadeEffect;

    public LevelProgressionContainer levelProgress;

    public bool overrideDamageObjective;
    public int newDamageObjectiveValue;

    public EPlayerButtons retryKey = EPlayerButtons.Confirm;
    public EPlayerButtons returnToLevelSelectionScreenKey = EPlayerButtons.Back;
    public EPlayerButtons continueToNextLevelKey = EPlayerButtons.Confirm;

    [Header("General Sounds")]
    public AudioClip levelCompletedSound;
    public AudioClip levelFailedSound;
    [Range(0.0f, 1.0f)]
    public float endGameEffectVolume;

    [Header("Debug")]
    public KeyCode debugShortcutToEnd = KeyCode.F;

    public bool IsInExitZone { get; private set; }

    /// <summary>
    /// Searched anew on every access, so it reflects players added or removed at runtime.
    /// </summary>
    protected int NumberOfPlayers
    {
        get
        {
            return GameObject.FindGameObjectsWithTag("Player").Length;
        }
    }

    public bool ObjectiveCompleted { get; protected set; }

    public bool isFurnitureInRoom
    {
        get { return this.furnitureCheck.FurnitureInsideRoom; }
    }

    public bool isRoomInExitZone
    {
        get { return this.exitPoint.ReachedExit; }
    }

    public virtual void Awake(){
        this.actualSceneName = SceneManager.GetActiveScene().name;

        // levelProgress must be assigned in the inspector before Awake runs.
        this.levelProgress.storeLevelInformations(this.actualSceneName);
    }

    public virtual void Start(){
        this.loadComponents();
    }

    public virtual void Update(){
        this.CheckIfRoomIsInExitZone();

        #region Debug mode

        if (Debug.isDebugBuild)
        {
            this.debugModeCallback();
        }

        #endregion

        if (this.IsInExitZone)
        {
            // Once the room is in the exit zone, the in-game menu is kept from opening.
            this.ingameMenu.preventFromOpen();
        }
        else
        {
            // When the game is not paused and fewer inputs than Player objects are connected, a
            // getAppletShowed result of 0 just updates the player count. Any other result drops to
            // one player, stops time and pauses through the menu.
            if (!this.ingameMenu.paused && this.inputController.inputScheme.getNumberOfInput() < NumberOfPlayers)
            {
                if(this.inputController.inputScheme.getAppletShowed() == 0)
                {
                    this.inputController.inputScheme.setNumberOfPlayers(NumberOfPlayers);
                }else
                {
                    this.inputController.inputScheme.setNumberOfPlayers(1);
                    Time.timeScale = 0.0f;
                    this.ingameMenu.Pause();
                }          
            }
        }
    }

    private void debugModeCallback(){
        if (Input.GetKeyDown(this.debugShortcutToEnd))
        {
            // Clearing exitPoint makes CheckIfRoomIsInExitZone return early, so IsInExitZone stays
            // true from here on.
            this.IsInExitZone = true;
            this.exitPoint = null;
        }
    }

    /// <summary>
    /// Once true, IsInExitZone is only cleared when the exit is not reached; if the exit is reached
    /// but furniture is outside the room, it keeps its previous value. After the room is destroyed,
    /// it stops changing.
    /// </summary>
    private void CheckIfRoomIsInExitZone(){

        if (this.exitPoint == null)
        {
            return;
        }

        if (this.levelObjective.roomDestroyed)
        {
            return;
        }

        if (this.exitPoint.ReachedExit && !this.levelObjective.roomDestroyed && this.furnitureCheck.FurnitureInsideRoom)
        {
            this.IsInExitZone = true;
            // Called again on every frame while these conditions hold.
            this.freezeActors();
        }
        else
        {
            if (!this.exitPoint.ReachedExit)
            {
                this.IsInExitZone = false;
            }          
        }
    }

    private void loadComponents(){

        if(overrideDamageObjective)
        {
            // Overwrites DamageObjective on the LevelDamageLimitController attached to this same
            // object.
            this.GetComponent<LevelDamageLimitController>().DamageObjective = this.newDamageObjectiveValue;
        }

        if (GameObject.FindGameObjectWithTag("Exit") != null)
        {
            this.exitPoint = GameObject.FindGameObjectWithTag("Exit").GetComponent<ExitTriggerDetector>();
        }
        else
        {
            Debug.LogWarning("exit is not in scene");
        }
        this.furnitureCheck = GameObject.FindGameObjectWithTag("Room").GetComponentInChildren<RoomSpaceCheck>();
        this.levelObjective = this.GetComponent<LevelDamageLimitController>();
        this.ingameMenu = GameObject.FindGameObjectWithTag("IngameMenu").GetComponent<IngameMenuController>();
        this.inputController = GetComponent<InputController>();

        if (!MechanicsHelper.isMultiplayer())
        {
            // Single player adds the detector to one Player object and keeps it in
            // countingStarter; multiplayer adds one to every Player without keeping a reference.
            countingStarter = GameObject.FindGameObjectWithTag("Player").AddComponent<PlayerTouchRoomDetectionHandler>();
        }
        else
        {
            // All is used only to loop here: each added component converts to true when it is not
            // null, so every player is visited.
            GameObject.FindGameObjectsWithTag("Player").All(e => e.AddComponent<PlayerTouchRoomDetectionHandler>());
        }
    }

    /// <summary>
    /// Uses the same test as CheckIfRoomIsInExitZone but neither changes IsInExitZone nor freezes
    /// anything.
    /// </summary>
    public bool isInExitZoneManualCheck(){

        if (this.exitPoint == null)
        {
            return false;
        }

        if(this.exitPoint.ReachedExit && !this.levelObjective.roomDestroyed && this.furnitureCheck.FurnitureInsideRoom)
        {
            return true;
        }
        if(!this.exitPoint.ReachedExit)
        {
            return false;
        }

        return false;
    }

    public void loadNext(LoadingType loadType){
        StartCoroutine(this.loadNextSceneFadeoutCoroutine(loadType));
    }

    public void saveProgress(int saveIndex){
        if (GameObject.FindGameObjectWithTag("SaveController") != null)
        {
            SaveControllerSingleton.Instance.saveLevelsData(saveIndex);
        }
    }

    public void unlockLevel(bool multiplayer){
        if (GameObject.FindGameObjectWithTag("SaveController") != null)
        {
            SaveControllerSingleton.Instance.saveUnlockedLevel(multiplayer);
           
        }
    }

    public void unlockLevel()
    {
        if (GameObject.FindGameObjectWithTag("SaveController") != null)
        {
            SaveControllerSingleton.Instance.saveUnlockedLevel();
        }
    }

    protected bool isButtonPressed(EPlayerButtons button){
        return this.inputController.inputScheme.GetButtonDown(button, false);
    }

    /// <summary>
    /// Waits for the camera exit transition's duration before loading, unless the fade is disabled;
    /// the 1 percent achievement check runs right after the load call.
    /// </summary>
    private IEnumerator loadNextSceneFadeoutCoroutine(LoadingType loadType)
    {
        if (!disableFadeEffect)
        {
            ProCamera2DTransitionsFX.Instance.TransitionExit();
            yield return new WaitForSeconds(ProCamera2DTransitionsFX.Instance.DurationExit);
        }
        else
        {
            yield return new WaitForSeconds(0.0f);
        }

        LoadingSceneController.LoadScene(loadType);

        unlock1PercentAchi();

    }

    private void freezeActors(){

        List<PlayerMovement> playerScripts = new List<PlayerMovement>();

        foreach (GameObject item in GameObject.FindGameObjectsWithTag("Player"))
        {
            playerScripts.Add(item.GetComponent<PlayerMovement>());
        }

        List<Rigidbody2D> furnitureBodies = new List<Rigidbody2D>(GameObject.FindGameObjectsWithTag("Furniture").Select(e => e.GetComponent<Rigidbody2D>()));

        if (this.exitPoint.ReachedExit && this.furnitureCheck.FurnitureInsideRoom)
        {
            // The lambda's assignment yields false, so Any never stops early and disables every
            // PlayerMovement.
            playerScripts.Any(i => i.enabled = false);
            // The room body is on the root of the RoomSpaceCheck object; it and every Furniture
            // body are locked in position and rotation.
            this.furnitureCheck.transform.root.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezePositionX | RigidbodyConstraints2D.FreezePositionY | RigidbodyConstraints2D.FreezeRotation;
            furnitureBodies.ForEach(e => {
                e.constraints = RigidbodyConstraints2D.FreezePositionX | RigidbodyConstraints2D.FreezePositionY | RigidbodyConstraints2D.FreezeRotation;
            });
        }

    }

    private void unlock1PercentAchi(){

        // Unlocks only when getOverallPercentageDamage returns exactly 1.
        if(this.GetComponent<LevelDamageLimitController>().getOverallPercentageDamage() == 1)
        {
            this.GetComponent<SteamAchievements>().unlockSpecificAchievement(Achievement.FINISH_BELOW_1);
        }

    }

    protected string actualSceneName;
    protected RoomSpaceCheck furnitureCheck;
    private ExitTriggerDetector exitPoint;
    private LevelDamageLimitController levelObjective;
    private IngameMenuController ingameMenu;
    protected PlayerTouchRoomDetectionHandler countingStarter;
    protected InputController inputController;
}
