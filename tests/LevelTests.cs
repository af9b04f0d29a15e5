/*
 * Drives a level scene through a stepped engine loop and checks player movement, per-player
 * settings, face animation, camera targeting and clamping, furniture damage and room destruction.
 * Each test loads the level through LoadLevel, sometimes adding objects in a setup callback. It
 * then fakes input axes, key presses or physics callbacks delivered by SendMessage, advances time
 * with EngineLoop.Step or Run, and asserts on component state. Hit builds a Collision2D whose
 * collider is the room and whose relative velocity carries the impact speed, so the damage tests
 * control the speed directly.
 */
using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>A level: input, players and camera (J7), furniture damage and the room's destruction (J8).</summary>
public class LevelTests : EngineTest
{
    /// <summary>
    /// Finds the chair again on each call, so a test that checks it after the level reloads (as the
    /// damage-limit test does) reads the object in the current scene.
    /// </summary>
    static FurnitureProperties Chair() { return GameObject.Find("Chair").GetComponent<FurnitureProperties>(); }

    static void Hit(FurnitureProperties furniture, float speed)
    {
        // Only collider and relativeVelocity are set, and the speed lies on x with y at zero, so
        // the impact magnitude equals the speed; for example, Hit(chair, 12f) gives a magnitude of
        // 12.
        furniture.SendMessage("OnCollisionEnter2D", new Collision2D { collider = Room().GetComponent<Collider2D>(), relativeVelocity = new Vector2(speed, 0f) });
    }

    [Fact]
    public void HeldAxesPushEachPlayersBody()
    {
        // Joe() adds the second player during setup, so both bodies can be found by name
        // afterwards.
        LoadLevel(() => Joe());
        Rigidbody2D jim = GameObject.Find("Jim").GetComponent<Rigidbody2D>();
        Rigidbody2D joe = GameObject.Find("Joe").GetComponent<Rigidbody2D>();

        // Jim reads the keyboard axis and Joe reads axis 2; 0.3 s of held input lets both bodies
        // pass the 1 unit/s thresholds checked below.
        Input.SetAxis("HorizontalKeyboard", 1f);
        Input.SetAxis("Vertical2", -1f);
        EngineLoop.Run(0.3f);

        // Using the keyboard axis is expected to switch the input module's reported method to
        // keyboard.
        Assert.Equal(InputMethod.KEYBOARD, NXInputModule.method);
        Assert.True(jim.velocity.x > 1f);
        Assert.True(joe.velocity.y < -1f);
        // The position check confirms the velocity actually carried Jim's transform to the right
        // of -3, not just that a velocity was set.
        Assert.True(jim.transform.position.x > -3f);
    }

    [Fact]
    public void CoopSettingsApplyToJimAndJoe()
    {
        // Jim's asset sets an explicit speed, while Joe's asks for the prefab speed, so only his
        // drag comes from the asset.
        PlayerSettingsScriptable jimSettings = ScriptableObject.CreateInstance<PlayerSettingsScriptable>();
        jimSettings.movementSpeed = 30f;
        jimSettings.linearDrag = 4f;
        PlayerSettingsScriptable joeSettings = ScriptableObject.CreateInstance<PlayerSettingsScriptable>();
        joeSettings.usePrefabMovementSpeed = true;
        joeSettings.linearDrag = 6f;
        LoadLevel(() =>
        {
            Joe();
            // The settings controller is attached to GameController inside the setup callback, so
            // it is present before the assertions read the players.
            PlayerSettingsController settings = GameObject.Find("GameController").AddComponent<PlayerSettingsController>();
            settings.multiplayerJim = jimSettings;
            settings.multiplayerJoe = joeSettings;
        });

        Assert.Equal(30f, GameObject.Find("Jim").GetComponent<PlayerMovement>().MovementSpeed);
        Assert.Equal(4f, GameObject.Find("Jim").GetComponent<Rigidbody2D>().drag);
        // Joe keeps 20 because usePrefabMovementSpeed is set, while his drag still becomes 6 from
        // the asset.
        Assert.Equal(20f, GameObject.Find("Joe").GetComponent<PlayerMovement>().MovementSpeed);
        Assert.Equal(6f, GameObject.Find("Joe").GetComponent<Rigidbody2D>().drag);
    }

    [Fact]
    public void PlayerShowsThePushingFaceAgainstTheRoomAndLatchesTheFirstTouch()
    {
        // Two named sprites let the hint image be compared by reference after the input method
        // changes.
        Sprite keys = new Sprite { name = "keys" }, pad = new Sprite { name = "pad" };
        LoadLevel(() =>
        {
            GameObject jim = GameObject.Find("Jim");
            PlayerAnimation animation = jim.AddComponent<PlayerAnimation>();
            // The face hierarchy is built by hand: Face with a Blink child that holds an Animator,
            // a separate PushFace, and a Hat transform that the animation tilts by up to 20
            // degrees.
            animation.standartFace = Scenes.Make("Face", null, jim.transform);
            Scenes.Make("Blink", null, animation.standartFace.transform).AddComponent<Animator>();
            animation.pushingFace = Scenes.Make("PushFace", null, jim.transform);
            animation.objectToPingPong = Scenes.Make("Hat", null, jim.transform).transform;
            animation.pingPongAngle = 20f;
            animation.pingPongSpeed = 1f;
            animation.exitTime = 0.3f;
            GameObject hints = new GameObject("ControlHints", typeof(RectTransform));
            NavigationTextureChanger changer = hints.AddComponent<NavigationTextureChanger>();
            changer.keyboardTexture = keys;
            changer.gamepadTexture = pad;
            // ConfirmHint is the Image under ControlHints whose sprite the texture changer swaps.
            new GameObject("ConfirmHint", typeof(RectTransform)).AddComponent<Image>().transform.SetParent(hints.transform, false);
            // A RoomMovement trigger on the room's left side, used at the end of the test to push
            // the room.
            GameObject pusher = Scenes.Make("LeftPusher", null, Room().transform);
            RoomMovement push = pusher.AddComponent<RoomMovement>();
            push.MovementTrigger = RoomMovement.RoomMovementTrigger.Left;
            push.RoomMovementSpeed = 10f;
        });
        GameObject jimObject = GameObject.Find("Jim");
        // One collision against the room collider is reused for the stay, enter and exit messages.
        Collision2D roomHit = new Collision2D { collider = Room().GetComponent<Collider2D>() };
        Assert.True(GameObject.Find("Face") != null);
        // Stay is sent before Enter. With Horizontal held for 0.3 s, the player is expected to
        // swap to the pushing face and tilt the hat away from 0 degrees.
        jimObject.SendMessage("OnCollisionStay2D", roomHit);
        jimObject.SendMessage("OnCollisionEnter2D", roomHit);
        Input.SetAxis("Horizontal", 1f);
        EngineLoop.Run(0.3f);
        Assert.True(GameObject.Find("PushFace") != null);
        Assert.False(GameObject.Find("Face") != null);
        Assert.NotEqual(0f, GameObject.Find("Hat").transform.eulerAngles.z);
        Assert.True(jimObject.GetComponent<PlayerTouchRoomDetectionHandler>().playerTouchedRoom);

        // On exit the Blink animator is on at once, but the standard face returns only after
        // exitTime (0.3 s), hence the 0.4 s run. playerTouchedRoom stays true, showing that it
        // latches.
        jimObject.SendMessage("OnCollisionExit2D", roomHit);
        Assert.True(jimObject.transform.Find("Face/Blink").GetComponent<Animator>().enabled);
        EngineLoop.Run(0.4f);
        Assert.True(GameObject.Find("Face") != null);
        Assert.True(jimObject.GetComponent<PlayerTouchRoomDetectionHandler>().playerTouchedRoom);
        // The gamepad axis Horizontal leaves the pad texture in place; one step on
        // HorizontalKeyboard flips it to the keys texture.
        Assert.Equal(pad, GameObject.Find("ConfirmHint").GetComponent<Image>().sprite);
        Input.SetAxis("Horizontal", 0f);
        Input.SetAxis("HorizontalKeyboard", 1f);
        EngineLoop.Step();
        Assert.Equal(keys, GameObject.Find("ConfirmHint").GetComponent<Image>().sprite);

        // Velocity is zeroed first, so a negative x after the trigger can only come from the Left
        // pusher.
        Rigidbody2D room = Room().GetComponent<Rigidbody2D>();
        room.velocity = Vector2.zero;
        GameObject.Find("LeftPusher").SendMessage("OnTriggerStay2D", jimObject.GetComponent<Collider2D>());
        Assert.True(room.velocity.x < 0f);
    }

    [Fact]
    public void DebugFreeCameraTakesTheCameraFromThePlayers()
    {
        LoadLevel(() =>
        {
            // ProCamera2D follows Jim with numeric boundaries, free look moves at 0.5, and a
            // minimap camera child copies its parent's size.
            GameObject cam = GameObject.Find("Main Camera");
            cam.AddComponent<ProCamera2D>().AddCameraTarget(GameObject.Find("Jim").transform);
            cam.AddComponent<ProCamera2DNumericBoundaries>();
            cam.AddComponent<CameraFreeLook>().freeCamMovementSpeed = 0.5f;
            GameObject.Find("Jim").AddComponent<GameObjectCameraClamp>();
            GameObject minimap = Scenes.Make("MinimapCamera", null, cam.transform);
            minimap.AddComponent<Camera>();
            minimap.AddComponent<AdjustCameraSizeToParentCameraSize>();
        });
        // Setting 7 on the main camera and stepping once checks that the minimap copies the size
        // within a frame.
        Camera.main.orthographicSize = 7f;
        EngineLoop.Step();
        Assert.Equal(7f, GameObject.Find("MinimapCamera").GetComponent<Camera>().orthographicSize);

        // Free look is expected only in debug builds; the finally block restores the flag even if
        // a step throws, so later tests see a non-debug build.
        Debug.isDebugBuild = true;
        try
        {
            // C switches to the free camera, and one step with Horizontal at 1 is expected to
            // leave the camera at x 0.5, matching freeCamMovementSpeed to 3 decimals.
            Program.Press(KeyCode.C);
            Input.SetAxis("Horizontal", 1f);
            EngineLoop.Step();
        }
        finally { Debug.isDebugBuild = false; }

        // Taking the camera is expected to clear every target, disable the boundaries and switch
        // off Jim's movement.
        Assert.Empty(ProCamera2D.Instance.CameraTargets);
        Assert.False(GameObject.Find("Main Camera").GetComponent<ProCamera2DNumericBoundaries>().enabled);
        Assert.False(GameObject.Find("Jim").GetComponent<PlayerMovement>().enabled);
        Assert.Equal(0.5f, Camera.main.transform.position.x, 3);
    }

    [Fact]
    public void CameraFollowsTheRoomAndJimUntilTheRoomBreaks()
    {
        LoadLevel(() =>
        {
            GameObject cam = GameObject.Find("Main Camera");
            cam.AddComponent<ProCamera2D>();
            cam.AddComponent<ProCamera2DZoomToFitTargets>();
            cam.AddComponent<CameraPlayersDetection>();
        });
        ProCamera2D camera = ProCamera2D.Instance;
        // CameraPlayersDetection is expected to register two targets, with the room first.
        Assert.Equal(2, camera.CameraTargets.Count);
        Assert.Equal(Room().transform, camera.CameraTargets[0].TargetTransform);

        // instantDestroy followed by a single step must leave the target list empty.
        Room().GetComponent<RoomDamageHandler>().instantDestroy();
        EngineLoop.Step();

        Assert.Empty(camera.CameraTargets);
    }

    [Fact]
    public void PlayersAreKeptInsideTheCamera()
    {
        LoadLevel(() => GameObject.Find("Jim").AddComponent<GameObjectCameraClamp>());
        GameObject jim = GameObject.Find("Jim");

        // Jim is moved far past the bottom-right of the view. After a step he must sit half a unit
        // inside the right and bottom edges, read from viewport point (1, 0).
        jim.transform.position = new Vector3(40f, -20f, 0f);
        EngineLoop.Step();

        Vector3 edge = Camera.main.ViewportToWorldPoint(new Vector3(1f, 0f, 0f));
        Assert.Equal(edge.x - 0.5f, jim.transform.position.x, 3);
        Assert.Equal(edge.y + 0.5f, jim.transform.position.y, 3);
    }

    [Fact]
    public void RespawnSpotIsBesideThePartnerClearOfItsCollider()
    {
        LoadLevel(() => Joe().AddComponent<GameObjectCameraClamp>());
        Transform joe = GameObject.Find("Joe").transform;
        // With Joe at (-6, 0), posToRespawn must land 1 to 1.5 units from him: beside him but
        // clear of his collider.
        joe.position = new Vector3(-6f, 0f, 0f);

        Vector3 spot = joe.GetComponent<GameObjectCameraClamp>().posToRespawn();

        Assert.InRange(Vector3.Distance(spot, joe.position), 1f, 1.5f);
    }

    [Fact]
    public void HitsPastTheDamageLimitBreakTheRoomAndRestartTheLevel()
    {
        LoadLevel();
        int loads = 0;
        // Counts scene loads so the delay before the restart can be timed.
        SceneManager.sceneLoaded += (scene, mode) => loads++;
        FurnitureProperties table = GameObject.Find("Table").GetComponent<FurnitureProperties>();
        // Three rounds of 50-speed hits on both chair and table, with one step each, must bring
        // room integrity to 20 or below.
        for (int i = 0; i < 3; i++) { Hit(Chair(), 50f); Hit(table, 50f); EngineLoop.Step(); }

        Assert.True(Room().GetComponent<RoomDamageHandler>().GetActualRoomIntegrity() <= 20);
        Assert.True(GameObject.Find("GameController").GetComponent<LevelDamageLimitController>().roomDestroyed);
        Assert.False(Room().GetComponent<Collider2D>().enabled);
        // No reload by 1.5 s but one by 2.1 s, so the restart falls between those times;
        // afterwards the chair is back at full HP.
        EngineLoop.Run(1.5f);
        Assert.Equal(0, loads);
        EngineLoop.Run(0.6f);
        Assert.Equal(1, loads);
        Assert.Equal(100, Chair().ActualHp);
    }

    [Fact]
    public void SmallImpactsAreIgnoredAndOneHitIsCapped()
    {
        LoadLevel();
        // A 0.5 hit does nothing, 12 costs 12 (100 to 88), and 90 costs only 30 (88 to 58), so one
        // hit is expected to be capped at 30.
        Hit(Chair(), 0.5f);
        Assert.Equal(100f, Chair().ActualHp);
        Hit(Chair(), 12f);
        Assert.Equal(88f, Chair().ActualHp);
        Hit(Chair(), 90f);
        Assert.Equal(58f, Chair().ActualHp);
    }

    [Fact]
    public void NoDamageInTheExitAndHealRestoresTheFurniture()
    {
        LoadLevel();
        Hit(Chair(), 12f);
        GameObject heal = Scenes.Make("Heal");
        // The heal powerup is triggered by the room collider and must restore the chair from 88 to
        // 100.
        heal.AddComponent<PowerupHealFurniture>().SendMessage("OnTriggerEnter2D", Room().GetComponent<Collider2D>());
        Assert.Equal(100f, Chair().ActualHp);

        Collider2D exit = GameObject.FindGameObjectWithTag("Exit").GetComponent<Collider2D>();
        // Every ExitTrigger is told the exit collider entered. After 3.5 s, a 12-speed hit leaves
        // the chair at 100, so furniture takes no damage in the exit.
        foreach (GameObject trigger in GameObject.FindGameObjectsWithTag("ExitTrigger")) trigger.SendMessage("OnTriggerEnter2D", exit);
        EngineLoop.Run(3.5f);
        Hit(Chair(), 12f);

        Assert.Equal(100f, Chair().ActualHp);
    }

    [Fact]
    public void HazardKillsTheRoomAtOnce()
    {
        LoadLevel(() =>
        {
            InstantKillRoomOnCollision spikes = Scenes.Make("Spikes").AddComponent<InstantKillRoomOnCollision>();
            // Empty tag and script lists: the kill depends only on the room collider hitting the
            // spikes.
            spikes.tagsWhichKillsRoom = new System.Collections.Generic.List<string>();
            spikes.scriptsToDisable = new System.Collections.Generic.List<MonoBehaviour>();
        });
        // A single collision must drop integrity straight to 0 and mark the room destroyed after
        // one step.
        GameObject.Find("Spikes").SendMessage("OnCollisionEnter2D", new Collision2D { collider = Room().GetComponent<Collider2D>() });
        EngineLoop.Step();

        Assert.Equal(0, Room().GetComponent<RoomDamageHandler>().GetActualRoomIntegrity());
        Assert.True(GameObject.Find("GameController").GetComponent<LevelDamageLimitController>().roomDestroyed);
    }

    [Fact]
    public void CoopCountsFurnitureInsideTheRoom()
    {
        LoadLevel(() => Joe());
        // Only the chair inside reports false and chair plus table reports true. When the chair
        // leaves, the flag turns false, FurnitureLostAtLeastOnce is set, and the count is 50
        // percent, one of the two pieces the test sent.
        RoomSpaceCheck space = Room().GetComponentInChildren<RoomSpaceCheck>();
        space.SendMessage("OnTriggerStay2D", Chair().GetComponent<Collider2D>());
        EngineLoop.Step();
        Assert.False(space.FurnitureInsideRoom);

        space.SendMessage("OnTriggerStay2D", GameObject.Find("Table").GetComponent<Collider2D>());
        EngineLoop.Step();
        Assert.True(space.FurnitureInsideRoom);

        space.SendMessage("OnTriggerExit2D", Chair().GetComponent<Collider2D>());
        EngineLoop.Step();
        Assert.False(space.FurnitureInsideRoom);
        Assert.True(space.FurnitureLostAtLeastOnce);
        Assert.Equal(50, space.getFurnitureCountInsideInPercents());
    }
}
