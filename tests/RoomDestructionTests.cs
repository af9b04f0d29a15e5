/*
 * Checks what follows when the room is destroyed or damaged, sending collision and trigger
 * messages by hand instead of waiting for physics contacts. Each test builds its props inside the
 * LoadLevel callback, mostly under the room's transform, then sets off the event and asserts on
 * the damage-limit controller, the room's components and the props. Timed effects are checked on
 * both sides of their delay with EngineLoop.Run.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The room's destruction and what reacts to it (J8): hazards, destroyable furniture, pop-ups.</summary>
public class RoomDestructionTests : EngineTest
{
    /// <summary>
    /// Reached through the GameController object, whose roomDestroyed flag the tests read.
    /// </summary>
    static LevelDamageLimitController Limit() { return GameObject.Find("GameController").GetComponent<LevelDamageLimitController>(); }

    /// <summary>
    /// Fakes a hit on the named furniture by the room's collider, with the speed along x as the
    /// relative velocity.
    /// </summary>
    static void Hit(string furniture, float speed)
    {
        GameObject.Find(furniture).SendMessage("OnCollisionEnter2D", new Collision2D { collider = RoomCollider(), relativeVelocity = new Vector2(speed, 0f) });
    }

    [Fact]
    public void BrokenRoomSetsOffItsChunksAndWhatHangsOnIt()
    {
        GameObject painting = null, lamp = null, gramophone = null;
        LoadLevel(() =>
        {
            painting = Scenes.Make("Painting", null, Room().transform);
            painting.AddComponent<Rigidbody2D>();
            painting.AddComponent<HingeJoint2D>();
            painting.AddComponent<RoomPaintingBehaviour>();
            lamp = Scenes.Make("Lamp", null, Room().transform);
            lamp.AddComponent<ObjectDisableOnRoomDestroy>();
            lamp.AddComponent<DestroyComponentOnRoomDestroy>().componentsToDisable = new List<Component> { lamp.AddComponent<BoxCollider2D>() };
            gramophone = Scenes.Make("Gramophone");
            gramophone.AddComponent<Rigidbody2D>().velocity = new Vector2(2f, 0f);
            gramophone.AddComponent<GramophoneDestroy>().nonChunkObjects = new List<GameObject>();
            Scenes.Make("Horn", null, gramophone.transform).AddComponent<BoxCollider2D>();
            GameObject wheel = Scenes.Make("Wheel", null, Room().transform);
            wheel.AddComponent<HingeJoint2D>();
            wheel.AddComponent<RoomOnWheelsDeteachWheels>().wheelTransform = Room().transform;
            Scenes.Make("Camera", null, Room().transform).AddComponent<StreetCamRadius>();
        });
        // GameObject.Find returns only active objects, so the horn is not findable before the
        // break but must be found afterwards, detached from the gramophone.
        Assert.False(GameObject.Find("Horn") != null);

        // One trigger entry of the room collider into the street camera's radius is what breaks
        // the room here.
        GameObject.Find("Camera").SendMessage("OnTriggerEnter2D", RoomCollider());
        EngineLoop.Run(0.1f);

        Assert.True(Limit().roomDestroyed);
        Assert.True(GameObject.Find("RoomChunks").activeSelf);
        Assert.True(GameObject.Find("WallChunks(Clone)").activeSelf);
        // The painting must lose its hinge and drop to mass 0.1, the lamp must be deactivated and
        // lose its collider, and the wheel's hinge must be disabled rather than removed.
        Assert.Null(painting.GetComponent<HingeJoint2D>());
        Assert.Equal(0.1f, painting.GetComponent<Rigidbody2D>().mass);
        Assert.False(lamp.activeSelf);
        Assert.Null(lamp.GetComponent<BoxCollider2D>());
        Assert.False(gramophone.activeSelf);
        Assert.Null(GameObject.Find("Horn").transform.parent);
        Assert.False(GameObject.Find("Wheel").GetComponent<HingeJoint2D>().enabled);
    }

    [Fact]
    public void FallingAndBalloonsKillTheRoomAndDeadZonesDropFurniture()
    {
        LoadLevel(() =>
        {
            Room().AddComponent<HingeJoint2D>();
            GameObject pit = Scenes.Make("Pit");
            pit.AddComponent<KillRoomOnFalling>().timeToKill = 0.5f;
            pit.AddComponent<FurnitureDeadZone>();
            GameObject.Find("Jim").AddComponent<GameObjectCameraClamp>();
            Scenes.Make("Spikes").AddComponent<SpikeDestroyBalloon>();
            Scenes.Make("Balloon", "Balloon").AddComponent<BoxCollider2D>();
            Scenes.Make("Cliff").AddComponent<RemoveBaloonsFromRoomTrigger>().gameObject.AddComponent<BoxCollider2D>();
            Scenes.Make("Basket", null, Room().transform).AddComponent<BalloonsMPHandler>();
        });
        // Entry into the pit must disable the player's camera clamp and the pit's furniture dead
        // zone at once, while the kill waits for timeToKill.
        GameObject.Find("Pit").SendMessage("OnTriggerEnter2D", RoomCollider());
        Assert.False(GameObject.Find("Jim").GetComponent<GameObjectCameraClamp>().enabled);
        Assert.False(GameObject.Find("Pit").GetComponent<FurnitureDeadZone>().enabled);
        // 0.4 seconds is below the 0.5-second delay and 0.6 is past it, so the room must be
        // destroyed only at the second check, with player movement turned off.
        EngineLoop.Run(0.4f);
        Assert.False(Limit().roomDestroyed);
        EngineLoop.Run(0.2f);
        Assert.True(Limit().roomDestroyed);
        Assert.False(GameObject.Find("Jim").GetComponent<PlayerMovement>().enabled);

        // A spike collision with the balloon must destroy it within one frame and remove the hinge
        // the room was given in the callback.
        GameObject.Find("Spikes").SendMessage("OnCollisionEnter2D", new Collision2D { collider = GameObject.Find("Balloon").GetComponent<Collider2D>() });
        EngineLoop.Step();
        Assert.True(GameObject.Find("Balloon") == null);
        Assert.Null(Room().GetComponent<HingeJoint2D>());
    }

    [Fact]
    public void DeadZoneTakesFurnitureOutOfTheCount()
    {
        LoadLevel(() => Scenes.Make("DeadZone").AddComponent<FurnitureDeadZone>().timeToKill = 0.5f);
        RoomSpaceCheck space = Room().GetComponentInChildren<RoomSpaceCheck>();
        // The chair entering the dead zone must drop the furniture count to 1 at once; after the
        // 0.5-second delay the chair is gone and room integrity reads 50.
        GameObject.Find("DeadZone").SendMessage("OnTriggerEnter2D", GameObject.Find("Chair").GetComponent<Collider2D>());
        Assert.Equal(1, space.FurnitureInSceneCount);
        EngineLoop.Run(0.6f);
        Assert.True(GameObject.Find("Chair") == null);
        Assert.Equal(50, Room().GetComponent<RoomDamageHandler>().GetActualRoomIntegrity());
    }

    [Fact]
    public void BothCoopPlayersInTheRoomCountAsInside()
    {
        LoadLevel(() => Joe());
        RoomSpaceCheck space = Room().GetComponentInChildren<RoomSpaceCheck>();
        // With Jim alone inside the trigger the flag stays false; it turns true only after Joe is
        // inside too.
        space.SendMessage("OnTriggerStay2D", GameObject.Find("Jim").GetComponent<Collider2D>());
        Assert.False(space.playersInsideRoom);
        space.SendMessage("OnTriggerStay2D", GameObject.Find("Joe").GetComponent<Collider2D>());
        Assert.True(space.playersInsideRoom);
    }

    [Fact]
    public void DestroyableFurnitureShattersAndHitsPopUp()
    {
        LoadLevel(() =>
        {
            GameObject chair = GameObject.Find("Chair");
            chair.GetComponent<FurnitureProperties>().spFurnituresProperties.destroyable = true;
            GameObject chunk = Scenes.Make("ChairLeg", "FurnitureChunk", chair.transform);
            chunk.AddComponent<Rigidbody2D>();
            // The leg chunk starts inactive, so finding it by name later shows that the shatter
            // activated it.
            chunk.SetActive(false);
            Scenes.Make("Cushion", null, chair.transform);
            DmgPoppupIndicator popup = chair.AddComponent<DmgPoppupIndicator>();
            popup.floatDuration = 0.5f;
            popup.floatSpeed = 1f;
            GameObject bubble = new GameObject("PopupCanvas", typeof(RectTransform));
            bubble.transform.SetParent(chair.transform, false);
            bubble.AddComponent<Canvas>();
            Scenes.Make("PopupText", null, bubble.transform).AddComponent<Text>();
            GameObject roomHud = Scenes.Make("RoomHud");
            GameObject roomPopup = new GameObject("RoomPopup", typeof(RectTransform));
            roomPopup.transform.SetParent(roomHud.transform, false);
            roomPopup.AddComponent<Canvas>();
            Scenes.Make("RoomPopupText", null, roomPopup.transform).AddComponent<Text>();
            DmgPoppupRoomIndicator roomIndicator = roomHud.AddComponent<DmgPoppupRoomIndicator>();
            roomIndicator.floatDuration = 0.3f;
            GameObject hp = Scenes.Make("HpInfo");
            hp.AddComponent<Text>();
            hp.AddComponent<FurnitureHpInfo>();
        });
        // A hit at speed 20 must show one of the four impact words, a room pop-up of -13 and a
        // chair at 80 hp beside the table's 100.
        Hit("Chair", 20f);
        EngineLoop.Step();
        Assert.Contains(GameObject.Find("PopupText").GetComponent<Text>().text, new[] { "POW!", "BLAM!", "BOOM!", "SMASH!" });
        Text roomPopup = GameObject.Find("RoomPopupText").GetComponent<Text>();
        // Waits up to 20 frames for the room pop-up, which may appear after the furniture one.
        for (int frame = 0; frame < 20 && roomPopup.text == ""; frame++) EngineLoop.Step();
        Assert.Equal("-13", roomPopup.text);
        Assert.Equal("Chair hp:80\nTable hp:100\n", GameObject.Find("HpInfo").GetComponent<Text>().text);
        // After 0.3 more seconds the furniture pop-up, whose floatDuration is 0.5, has to be empty
        // again.
        EngineLoop.Run(0.3f);
        Assert.Equal("", GameObject.Find("PopupText").GetComponent<Text>().text);

        // Three hits at speed 50 must break the chair: chunks appear, its sprite and collider are
        // disabled, and the non-chunk child Cushion is destroyed.
        for (int i = 0; i < 3; i++) Hit("Chair", 50f);
        EngineLoop.Step();
        Assert.True(GameObject.Find("ChairLeg") != null);
        Assert.False(GameObject.Find("Chair").GetComponent<SpriteRenderer>().enabled);
        Assert.False(GameObject.Find("Chair").GetComponent<Collider2D>().enabled);
        Assert.True(GameObject.Find("Cushion") == null);
    }
}
