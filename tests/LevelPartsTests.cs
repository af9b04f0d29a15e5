/*
 * Tests moving level parts and building blocks in the default W0L1 level. Each level loads with a
 * single 1/60-second run, so the assertions start right after the first frame. Enter sends trigger
 * enter or exit messages straight to a zone, one for each collider in a set. The tests cover the
 * elevator carrying the room, the bridge and liana chains and their break force, restoring a body
 * leaving a no-gravity zone, timed movers and rotators, spawner rotation and cleanup, wind pushing
 * the room, and components that set up bodies and colliders.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Moving parts and level building blocks (J22).</summary>
public class LevelPartsTests : EngineTest
{
    static void Enter(GameObject zone, IEnumerable<GameObject> what, bool exit = false)
    {
        // The set is copied to a list first, so a lazy query such as the Concat built in the
        // elevator test is read once.
        foreach (GameObject go in what.ToList()) zone.SendMessage(exit ? "OnTriggerExit2D" : "OnTriggerEnter2D", go.GetComponent<Collider2D>());
    }

    [Fact]
    public void ElevatorRisesWithTheRoomAndPlayerAndComesBackWhenEmpty()
    {
        LoadLevel(() =>
        {
            GameObject elevator = Scenes.Make("Elevator");
            elevator.AddComponent<BoxCollider2D>().isTrigger = true;
            elevator.AddComponent<AudioSource>().clip = new AudioClip("motor", 30f);
            ElevatorMovement movement = elevator.AddComponent<ElevatorMovement>();
            movement.positionToMove = new Vector3(0f, 3f, 0f);
            movement.elevatorSpeed = 3f;
        }, 1f / 60f);
        GameObject elevatorObject = GameObject.Find("Elevator");
        // The elevator has to see the room's exit triggers and Jim inside before it moves.
        List<GameObject> aboard = GameObject.FindGameObjectsWithTag("ExitTrigger").Concat(new[] { GameObject.Find("Jim") }).ToList();

        // Entering parents the room to the elevator.
        Enter(elevatorObject, aboard);
        Assert.Equal(elevatorObject.transform, Room().transform.parent);
        EngineLoop.Run(0.5f);
        Assert.True(elevatorObject.GetComponent<AudioSource>().isPlaying);
        // At speed 3 the 3-unit rise takes about a second, so by 1.1 seconds both the elevator and
        // the room sit at y 3.
        EngineLoop.Run(0.6f);
        Assert.Equal(3f, elevatorObject.transform.position.y, 3);
        Assert.Equal(3f, Room().transform.position.y, 3);

        // When everyone leaves, the room is unparented. The elevator returns to y 0 within 1.2
        // seconds, and its motor sound stops.
        Enter(elevatorObject, aboard, true);
        Assert.Null(Room().transform.parent);
        EngineLoop.Run(1.2f);
        Assert.Equal(0f, elevatorObject.transform.position.y, 3);
        Assert.False(elevatorObject.GetComponent<AudioSource>().isPlaying);
    }

    /// <summary>
    /// Each node is 2 by 1 with a body. The hinge is optional, because the left platform has none.
    /// </summary>
    static GameObject Node(string name, Transform parent, bool joint)
    {
        GameObject node = Scenes.Make(name, null, parent);
        node.AddComponent<SpriteRenderer>().size = new Vector2(2f, 1f);
        node.AddComponent<Rigidbody2D>();
        if (joint) node.AddComponent<HingeJoint2D>();
        return node;
    }

    [Fact]
    public void BridgeAndLianaBuildTheirChainsAndTheBridgeBreaksAfterTheRoom()
    {
        LoadLevel(() =>
        {
            GameObject bridge = Scenes.Make("Bridge");
            Node("Node", bridge.transform, true);
            Node("LeftPlatform", bridge.transform, false).transform.position = new Vector3(10f, 0f, 0f);
            Node("RightPlatform", bridge.transform, true).transform.position = new Vector3(16f, 0f, 0f);
            bridge.AddComponent<BridgeDynamicCreator>();
            bridge.AddComponent<BridgeRoomOnKillHandler>().jointBreakForce = 500;
            GameObject liana = Scenes.Make("Liana");
            liana.transform.position = new Vector3(0f, 10f, 0f);
            Node("Node", liana.transform, true);
            Node("Bottom", liana.transform, true);
            liana.AddComponent<LianaDynamicCreator>().numberOfNodes = 4;
        }, 1f / 60f);
        Transform bridgeT = GameObject.Find("Bridge").transform;
        // The bridge keeps its three original children and gains five generated links at indices 3
        // to 7. The first link hinges on the Node's body, and the right platform hinges on the
        // last link, which sits at x 15.
        Assert.Equal(3 + 5, bridgeT.childCount);
        List<HingeJoint2D> chain = bridgeT.GetComponentsInChildren<HingeJoint2D>().ToList();
        Assert.Equal(bridgeT.Find("Node").GetComponent<Rigidbody2D>(), bridgeT.GetChild(3).GetComponent<HingeJoint2D>().connectedBody);
        Assert.Equal(bridgeT.GetChild(7).GetComponent<Rigidbody2D>(), bridgeT.Find("RightPlatform").GetComponent<HingeJoint2D>().connectedBody);
        Assert.Equal(new Vector3(15f, 0f, 0f), bridgeT.GetChild(7).position);

        Transform lianaT = GameObject.Find("Liana").transform;
        Assert.Equal(2 + 4, lianaT.childCount);
        // Four liana nodes hang below the start at y 10. Bottom is expected at 10 - 4 × 0.9 - 1 =
        // 5.4.
        Assert.Equal(10f - 4 * 0.9f - 1f, lianaT.Find("Bottom").position.y, 3);

        // Bridge joints cannot break until the room is destroyed; after that every bridge hinge
        // has the configured break force of 500.
        Assert.True(float.IsPositiveInfinity(chain[0].breakForce));
        Room().GetComponent<RoomDamageHandler>().instantDestroy();
        EngineLoop.Run(0.1f);
        Assert.All(bridgeT.GetComponentsInChildren<HingeJoint2D>(), j => Assert.Equal(500f, j.breakForce));
    }

    [Fact]
    public void NoGravityZoneRestoresTheBodyOnExit()
    {
        LoadLevel(() =>
        {
            GameObject zone = Scenes.Make("Space");
            zone.AddComponent<BoxCollider2D>().isTrigger = true;
            NoGravityZone ngz = zone.AddComponent<NoGravityZone>();
            ngz.LinarDrag = 3f;
            ngz.GravityScale = 0f;
        }, 1f / 60f);
        Rigidbody2D body = Room().GetComponent<Rigidbody2D>();
        GameObject zoneObject = GameObject.Find("Space");
        // While the room stays in the zone it gets gravity 0 and drag 3. On exit it goes back to
        // gravity 1 and drag 0.
        zoneObject.SendMessage("OnTriggerStay2D", Room().GetComponent<Collider2D>());
        Assert.Equal(0f, body.gravityScale);
        Assert.Equal(3f, body.drag);

        zoneObject.SendMessage("OnTriggerExit2D", Room().GetComponent<Collider2D>());
        Assert.Equal(1f, body.gravityScale);
        Assert.Equal(0f, body.drag);
    }

    [Fact]
    public void MovingAndRotatingObjectsFollowTheirSettings()
    {
        LoadLevel(() =>
        {
            ObjectMovingByTransform platform = Scenes.Make("Platform").AddComponent<ObjectMovingByTransform>();
            platform.speed = 2f;
            platform.destinationPos = new Vector3(2f, 0f, 0f);
            ObjectSwitchMovement swing = Scenes.Make("Swing").AddComponent<ObjectSwitchMovement>();
            swing.movementDirection = new Vector3(3f, 0f, 0f);
            swing.movementSpeed = 1f;
            swing.timeToSwap = 2f;
            Scenes.Make("Fan").AddComponent<RotateObject>().rotationSpeed = 90f;
            ObjectMovingController wall = Scenes.Make("Wall").AddComponent<ObjectMovingController>();
            wall.direction = ObjectMovingController.MovingWallDirection.Up;
            wall.movenentSpeed = 0.01f;
            GameObject train = Scenes.Make("Train");
            TrainSystemController trains = Scenes.Make("Trains").AddComponent<TrainSystemController>();
            trains.trainObject = train.transform;
            trains.arrivalPoint = Scenes.Make("Arrival").transform;
            trains.departurePoint = Scenes.Make("Departure").transform;
            trains.departurePoint.position = new Vector3(4f, 0f, 0f);
            trains.trainSpeed = 8f;
            trains.nextTrainDelay = 1f;
            trains.trainAudio = train.AddComponent<AudioSource>();
            trains.trainAudioFadeSpeed = 1f;
            ObjectConstantMoving water = Scenes.Make("Water").AddComponent<ObjectConstantMoving>();
            water.movementDirection = new Vector3(0f, 2f, 0f);
            water.movementSpeed = 1f;
            water.startDelay = 0.5f;
            water.stopAfterSeconds = 1.5f;
            ObjectLeaningContinously sign = Scenes.Make("Sign").AddComponent<ObjectLeaningContinously>();
            sign.rotationSpeed = 10f;
            sign.oneSideDuration = 2f;
            GameObject block = Scenes.Make("Liftable");
            block.AddComponent<Rigidbody2D>();
            block.AddComponent<LiftableBlock>();
        }, 1f / 60f);
        // After 1 second: the platform reaches x 2 at speed 2, and the swing is at x 1, halfway
        // through its 2-second swap. The fan has turned about 90 degrees, and the train has
        // reached the departure point. The water, after a 0.5-second delay, is at y 0.5, and the
        // sign leans about 10 degrees.
        EngineLoop.Run(1f);
        Assert.Equal(2f, GameObject.Find("Platform").transform.position.x, 1);
        Assert.Equal(1f, GameObject.Find("Swing").transform.position.x, 1);
        Assert.InRange(GameObject.Find("Fan").transform.eulerAngles.z, 89f, 92f);
        Assert.InRange(GameObject.Find("Wall").transform.position.y, 0.59f, 0.62f);
        Assert.Equal(4f, GameObject.Find("Train").transform.position.x);
        Assert.Equal(0.5f, GameObject.Find("Water").transform.position.y, 1);
        Assert.InRange(GameObject.Find("Sign").transform.eulerAngles.z, 9.5f, 10.5f);
        // The liftable block, pushed to y -1, is expected back at y 0 one second later.
        GameObject.Find("Liftable").transform.position = new Vector3(0f, -1f, 0f);
        EngineLoop.Run(1f);
        // In the second second the platform and swing return to x 0. The water stops at y 1 after
        // 1.5 seconds of travel. The sign is back near zero once its angle is wrapped to a signed
        // range.
        Assert.Equal(0f, GameObject.Find("Platform").transform.position.x, 1);
        Assert.Equal(0f, GameObject.Find("Swing").transform.position.x, 1);
        Assert.Equal(0f, GameObject.Find("Liftable").transform.position.y);
        Assert.Equal(1f, GameObject.Find("Water").transform.position.y, 1);
        Assert.InRange(GameObjectHelper.WrapAngle(GameObject.Find("Sign").transform.eulerAngles.z), -1f, 1f);

        Room().GetComponent<RoomDamageHandler>().instantDestroy();
        EngineLoop.Step();
        // After the room is destroyed the wall stops, so its height stays the same over the next
        // half second.
        float y = GameObject.Find("Wall").transform.position.y;
        EngineLoop.Run(0.5f);
        Assert.Equal(y, GameObject.Find("Wall").transform.position.y);
    }

    [Fact]
    public void SpawnerAlternatesItsObjectsAndRemovesThemAfterTheirTime()
    {
        List<GameObject> prefabs = new List<GameObject>();
        LoadLevel(() =>
        {
            prefabs.Add(EngineLoop.Prefab(Scenes.Make("Barrel")));
            prefabs.Add(EngineLoop.Prefab(Scenes.Make("Box")));
            Spawner spawner = Scenes.Make("Spawner").AddComponent<Spawner>();
            spawner.objectsToSpawn = prefabs;
            spawner.spawnTimer = 1f;
            spawner.timeToKill = 2.5f;
        }, 1f / 60f);
        List<string> spawned = new List<string>();
        // Each second the test takes the last clone FindObjectsOfType returns as the newest spawn.
        // Consecutive names must differ, so the spawner alternates between barrel and box.
        for (int i = 0; i < 4; i++)
        {
            EngineLoop.Run(1f);
            spawned.Add(GameObject.FindObjectsOfType<Transform>().Last(t => t.name.EndsWith("(Clone)")).name);
        }
        for (int i = 1; i < spawned.Count; i++) Assert.NotEqual(spawned[i - 1], spawned[i]);
        // With a 2.5-second lifetime, exactly three clones are expected to be alive after four
        // seconds.
        Assert.Equal(3, GameObject.FindObjectsOfType<Transform>().Count(t => t.name.EndsWith("(Clone)")));
    }

    [Fact]
    public void WindPushesTheRoomItsRaysHit()
    {
        LoadLevel(() =>
        {
            WindController wind = Scenes.Make("Wind").AddComponent<WindController>();
            wind.windDirection = WindController.WindDirection.Right;
            // A flat curve gives wind strength 5 across its whole range. The emitter sits left of
            // the room at height 1.2, so its rays hit the room and push it right.
            wind.windGraph = new AnimationCurve(new Keyframe(0f, 5f), new Keyframe(100f, 5f));
            wind.rigidAffected = new[] { Room().GetComponent<Rigidbody2D>() };
            Scenes.Make("Emitter", null, wind.transform).AddComponent<WindRayEmitter>().transform.position = new Vector3(-10f, 1.2f, 0f);
        }, 1f / 60f);
        EngineLoop.Run(0.5f);
        Assert.True(Room().GetComponent<Rigidbody2D>().velocity.x > 1f);
    }

    [Fact]
    public void BuildingBlocksSetUpTheirBodiesAndColliders()
    {
        LoadLevel(() =>
        {
            GameObject shape = Scenes.Make("Shape");
            shape.transform.localPosition = new Vector3(1f, 1f, 0f);
            shape.AddComponent<PolygonCollider2D>().points = new[] { new Vector2(0f, 0f), new Vector2(4f, 0f), new Vector2(4f, 2f), new Vector2(0f, 2f) };
            shape.AddComponent<CenterCollider2DVertices>();
            GameObject cam = Scenes.Make("StreetCam");
            cam.AddComponent<SpriteRenderer>();
            cam.transform.eulerAngles = new Vector3(0f, 0f, 30f);
            StreetCamMovement street = cam.AddComponent<StreetCamMovement>();
            street.mirrorTimer = 1f;
            ObjectDestroy timed = Scenes.Make("Debris").AddComponent<ObjectDestroy>();
            timed.destroyTimer = 0.5f;
            GameObject drop = Scenes.Make("Drop");
            drop.transform.position = new Vector3(0f, 7f, 0f);
            drop.AddComponent<SpriteRenderer>();
            drop.AddComponent<Rigidbody2D>().velocity = new Vector2(0f, -10f);
            drop.AddComponent<ObjectDestroy>().method = ObjectDestroy.Method.OnExitScreen;
            GameObject rolling = Scenes.Make("Rolling");
            rolling.AddComponent<Rigidbody2D>();
            ObjectAddRandomRigidStartMovement push = rolling.AddComponent<ObjectAddRandomRigidStartMovement>();
            push.movement = push.rotation = true;
            push.minMovementSpeed = push.maxMovementSpeed = 2f;
            push.minTorque = push.maxTorque = 1f;
            RandomFurnitureSpawner spots = Scenes.Make("FurnitureSpots").AddComponent<RandomFurnitureSpawner>();
            spots.spawnPoints = new List<Transform> { Scenes.Make("Spot1").transform, Scenes.Make("Spot2").transform };
            spots.spawnPoints[0].position = new Vector3(7f, 7f, 0f);
            spots.spawnPoints[1].position = new Vector3(-7f, 7f, 0f);
        }, 1f / 60f);
        EngineLoop.Run(1.1f);
        // After centring, the collider's first point is expected to be (-1, 0).
        Assert.Equal(new Vector2(-1f, 0f), GameObject.Find("Shape").GetComponent<PolygonCollider2D>().points[0]);
        // Once the 1-second mirror timer passes, the 30-degree camera is mirrored to 330 degrees.
        Assert.Equal(330f, GameObject.Find("StreetCam").transform.eulerAngles.z, 2);
        // The debris is gone after its 0.5-second timer. The falling drop lasts until it leaves
        // the screen, so it is still there at 1.1 seconds and gone a second later.
        Assert.True(GameObject.Find("Debris") == null);
        Assert.True(GameObject.Find("Drop") != null);
        // Equal minimum and maximum speed and torque still give the rolling body a nonzero start
        // velocity and spin.
        Assert.NotEqual(Vector2.zero, GameObject.Find("Rolling").GetComponent<Rigidbody2D>().velocity);
        Assert.NotEqual(0f, GameObject.Find("Rolling").GetComponent<Rigidbody2D>().angularVelocity);
        // All spawned furniture sits at a spawn point, and both points are at y 7.
        Assert.All(GameObject.FindGameObjectsWithTag("Furniture"), f => Assert.Equal(7f, f.transform.position.y, 3));
        EngineLoop.Run(1f);
        Assert.True(GameObject.Find("Drop") == null);
    }
}
