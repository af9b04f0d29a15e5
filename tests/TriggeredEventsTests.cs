/*
 * Tests level event components by building them inside a level, delivering their trigger or
 * collision messages by hand with SendMessage, then stepping the engine loop and asserting on the
 * targets' state. The Target helper creates each target object and adds it to the list that an
 * activator or plate fires. Messages come from the player object named Jim, from the room, or from
 * objects tagged ExitTrigger, depending on what each component reacts to.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Triggered level events (J21): trigger zones and plates activate their targets once.</summary>
public class TriggeredEventsTests : EngineTest
{
    /// <summary>
    /// Find returns null when no object named Jim is in the scene, so this throws in a level
    /// without the player.
    /// </summary>
    static Collider2D PlayerCollider() { return GameObject.Find("Jim").GetComponent<Collider2D>(); }

    /// <summary>
    /// Gives each target a kinematic Rigidbody2D, so a switch to Dynamic can be observed. Its audio
    /// source is silent on awake, so only clips played on activation show up. The behaviour is then
    /// appended to the caller's list so that list's owner will trigger it.
    /// </summary>
    static T Target<T>(string name, List<ITriggeredBehaviour> into) where T : ITriggeredBehaviour
    {
        GameObject go = Scenes.Make(name);
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        go.AddComponent<AudioSource>().playOnAwake = false;
        T target = go.AddComponent<T>();
        into.Add(target);
        return target;
    }

    [Fact]
    public void TriggerZoneActivatesEachTargetOnce()
    {
        GameObject shown = null;
        AudioClip bang = new AudioClip("bang", 1f);
        // Every target goes into one zone list, so a single entry into the zone must drive all of
        // them.
        LoadLevel(() =>
        {
            CollisionBoxTriggerActivator zone = Scenes.Make("Zone").AddComponent<CollisionBoxTriggerActivator>();
            zone.scriptsToActivate = new List<ITriggeredBehaviour>();
            zone.additionalTagsToActivate = new List<string>();
            zone.activationSound = new AudioClip("click", 0.1f);
            Target<TriggerDestroyObject>("Crate", zone.scriptsToActivate);
            Target<TriggerEnableDynamicRigidbody>("Rock", zone.scriptsToActivate);
            shown = Scenes.Make("Sign");
            TriggerEnableGameObject enable = Target<TriggerEnableGameObject>("SignSwitch", zone.scriptsToActivate);
            enable.gameObjectsToActivate = new List<GameObject> { shown };
            // With a deactivation time of 1, the sign shows on activation and hides again after a
            // second; the last assertion checks this after a further 1 s run.
            enable.deactivateOnTime = true;
            enable.deactivationTime = 1f;
            TriggerEnableScript script = Target<TriggerEnableScript>("Lift", zone.scriptsToActivate);
            script.scriptToControll = script.gameObject.AddComponent<RotateObject>();
            Target<TriggerPlaySound>("Horn", zone.scriptsToActivate).GetComponent<AudioSource>().clip = bang;
            Target<TriggerRevertGravity>("Gravity", zone.scriptsToActivate);
            TriggeredFadeoutSprite ghost = Target<TriggeredFadeoutSprite>("Ghost", zone.scriptsToActivate);
            ghost.fadeoutSpeed = 0.25f;
            // With onlyChildrens set, the assertions expect the Ghost's own sprite to keep alpha 1
            // while its child GhostBody fades to 0. GhostLabel is a child with no renderer.
            ghost.onlyChildrens = true;
            Scenes.Make("GhostBody", null, ghost.transform).AddComponent<SpriteRenderer>();
            Scenes.Make("GhostLabel", null, ghost.transform);
            TriggeredMoveIntoPosition move = Target<TriggeredMoveIntoPosition>("Door", zone.scriptsToActivate);
            move.positionToMove = new Vector3(0f, 2f, 0f);
            // A speed of 4 covers 2 units in the 0.5 s run, enough to reach (0, 2, 0) exactly.
            move.moveSpeed = 4f;
            ScaleDownDoor shrink = Target<ScaleDownDoor>("Gate", zone.scriptsToActivate);
            shrink.resizeAxis = "Y";
            // Shrinking Y at speed 2 for 0.5 s removes 1 unit, taking the default scale of 1 down
            // to the asserted 0.
            shrink.resizeSpeed = 2f;
        }, 0.2f);
        // Nothing in the setup deactivates the sign or disables RotateObject. These checks
        // therefore show that the enable targets reset their objects when the level loads.
        Assert.False(shown.activeSelf);
        Assert.False(GameObject.Find("Lift").GetComponent<RotateObject>().enabled);

        GameObject.Find("Zone").SendMessage("OnTriggerEnter2D", PlayerCollider());
        // A second entry, this time by the room, follows the player's. The single-result
        // assertions below expect the targets not to fire again.
        GameObject.Find("Zone").SendMessage("OnTriggerEnter2D", RoomCollider());
        EngineLoop.Run(0.5f);

        // Destroyed objects compare equal to null through Unity's overloaded ==. That is why == is
        // used here instead of Assert.Null.
        Assert.True(GameObject.Find("Crate") == null);
        Assert.Equal(RigidbodyType2D.Dynamic, GameObject.Find("Rock").GetComponent<Rigidbody2D>().bodyType);
        Assert.True(shown.activeSelf);
        Assert.True(GameObject.Find("Lift").GetComponent<RotateObject>().enabled);
        // Only the bang clip is expected. The zone's own click sound plays on the zone, not on the
        // Horn's source.
        Assert.Equal(new List<AudioClip> { bang }, GameObject.Find("Horn").GetComponent<AudioSource>().played);
        Assert.Equal(-1f, Room().GetComponent<Rigidbody2D>().gravityScale);
        Assert.Equal(1f, GameObject.Find("Ghost").GetComponent<SpriteRenderer>().color.a);
        Assert.Equal(0f, GameObject.Find("GhostBody").GetComponent<SpriteRenderer>().color.a);
        Assert.Equal(new Vector3(0f, 2f, 0f), GameObject.Find("Door").transform.position);
        Assert.Equal(0f, GameObject.Find("Gate").transform.localScale.y);
        EngineLoop.Run(1f);
        Assert.False(shown.activeSelf);
    }

    [Fact]
    public void PlateActivatesWhenItsBlockLandsAndPressurePlateDropsUnderTheRoom()
    {
        PlateController plate = null;
        Rigidbody2D pressure = null;
        LoadLevel(() =>
        {
            plate = Scenes.Make("Plate").AddComponent<PlateController>();
            plate.gameObject.AddComponent<AudioSource>().clip = new AudioClip("plate", 0.5f);
            plate.plateBlock = Scenes.Make("Boulder");
            plate.plateBlock.AddComponent<BoxCollider2D>();
            List<ITriggeredBehaviour> targets = new List<ITriggeredBehaviour>();
            Target<TriggerEnableDynamicRigidbody>("Bridge", targets);
            plate.scriptsToActivate = targets.ToArray();
            // Find fails unless the level provides IngameUICanvas. The popup needs a child Text
            // for its handler.
            GameObject popup = Scenes.Make("Popup", null, GameObject.Find("IngameUICanvas").transform);
            popup.AddComponent<CommonPoppupTextHandler>();
            Scenes.Make("PopupText", null, popup.transform).AddComponent<Text>();
            PressurePlateRigidActivator activator = Scenes.Make("PressurePlate").AddComponent<PressurePlateRigidActivator>();
            pressure = Scenes.Make("PressureBlock").AddComponent<Rigidbody2D>();
            activator.plateRigid = pressure;
        }, 0.2f);
        // The plate fires on its own block's collision at once, with no engine step, and turns the
        // Bridge body dynamic.
        plate.SendMessage("OnCollisionEnter2D", new Collision2D { collider = plate.plateBlock.GetComponent<Collider2D>() });
        Assert.True(plate.plateTriggered);
        Assert.Equal(RigidbodyType2D.Dynamic, GameObject.Find("Bridge").GetComponent<Rigidbody2D>().bodyType);

        Assert.Equal(RigidbodyType2D.Kinematic, pressure.bodyType);
        // Indexes two ExitTrigger objects, so the level must contain at least two.
        GameObject[] triggers = GameObject.FindGameObjectsWithTag("ExitTrigger");
        GameObject.Find("PressurePlate").SendMessage("OnTriggerEnter2D", triggers[0].GetComponent<Collider2D>());
        EngineLoop.Step();
        // One exit-trigger entry leaves the block kinematic; it becomes dynamic only after the
        // second.
        Assert.Equal(RigidbodyType2D.Kinematic, pressure.bodyType);
        GameObject.Find("PressurePlate").SendMessage("OnTriggerEnter2D", triggers[1].GetComponent<Collider2D>());
        EngineLoop.Step();
        Assert.Equal(RigidbodyType2D.Dynamic, pressure.bodyType);
    }

    [Fact]
    public void RoomSetsOffDropsSwitchesAndTurnables()
    {
        GameObject hidden = null, revealed = null, rock = null;
        LoadLevel(() =>
        {
            ObjectDisableOnTrigger swap = Scenes.Make("Swap").AddComponent<ObjectDisableOnTrigger>();
            hidden = swap.objectToDisable = Scenes.Make("Wall");
            revealed = swap.objectToEnable = Scenes.Make("Hole");
            // Hole starts inactive so the swap's enable is visible.
            revealed.SetActive(false);
            ObjectDrop drop = Scenes.Make("DropZone").AddComponent<ObjectDrop>();
            drop.gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
            drop.dropTimer = 1f;
            // With a 1 s drop timer, the stalactite still has no Rigidbody2D at 0.8 s. By 1.2 s it
            // has one, with the 0.5 linear drag set here.
            drop.startShakingbeforeFall = 0.5f;
            drop.dropObjectLinearDrag = 0.5f;
            rock = Scenes.Make("Stalactite");
            rock.AddComponent<DestroyAfterDrop>();
            drop.objectsToDrop = new List<GameObject> { rock };
            GameObject crane = Scenes.Make("Crane");
            crane.AddComponent<Rigidbody2D>();
            crane.AddComponent<TurnablePhysicsHandler>();
            TurnableSoundTrigger turn = crane.AddComponent<TurnableSoundTrigger>();
            // The 45 degree rotation below passes this 30 degree threshold, so the creak clip
            // should reach the first audio source of the sound pool.
            turn.rotationToTrigger = 30f;
            turn.soundOnTurn = new AudioClip("creak", 1f);
            CrackablePlane ice = Scenes.Make("Ice").AddComponent<CrackablePlane>();
            ice.timeUntilCracks = 0.5f;
            ice.chunks = new List<GameObject> { Scenes.Make("IceChunk") };
            // GameObject.Find skips inactive objects. Finding IceChunk after 0.8 s therefore shows
            // it was activated once the 0.5 s crack time passed.
            ice.chunks[0].SetActive(false);
        }, 0.2f);
        GameObject.Find("Swap").SendMessage("OnTriggerEnter2D", RoomCollider());
        Assert.False(hidden.activeSelf);
        Assert.True(revealed.activeSelf);

        GameObject.Find("DropZone").SendMessage("OnTriggerEnter2D", RoomCollider());
        GameObject.Find("Crane").SendMessage("OnCollisionEnter2D", new Collision2D { collider = RoomCollider() });
        GameObject.Find("Ice").SendMessage("OnCollisionEnter2D", new Collision2D { collider = RoomCollider() });
        // The room's collision turns the crane's body dynamic, which TurnablePhysicsHandler is
        // expected to do.
        Assert.Equal(RigidbodyType2D.Dynamic, GameObject.Find("Crane").GetComponent<Rigidbody2D>().bodyType);
        GameObject.Find("Crane").transform.Rotate(0f, 0f, 45f);
        EngineLoop.Run(0.8f);
        Assert.Null(rock.GetComponent<Rigidbody2D>());
        Assert.True(GameObject.Find("IceChunk") != null);
        EngineLoop.Run(0.4f);
        Assert.Equal(0.5f, rock.GetComponent<Rigidbody2D>().drag);
        Assert.Contains("creak", SoundPoolController.instance.GetComponents<AudioSource>()[0].played.ConvertAll(c => c.name));

        GameObject block = Scenes.Make("Floor", "LevelBlock");
        block.AddComponent<BoxCollider2D>();
        // After a collision with the Floor block, the dropped rock is gone one engine step later.
        rock.SendMessage("OnCollisionEnter2D", new Collision2D { collider = block.GetComponent<Collider2D>() });
        EngineLoop.Step();
        Assert.True(rock == null);
    }

    [Fact]
    public void BirdsFleeAndInsectsScatterFromTheRoom()
    {
        LoadLevel(() =>
        {
            GameObject birds = Scenes.Make("Birds");
            birds.AddComponent<Animator>();
            BirdsFleeBehaviour flee = birds.AddComponent<BirdsFleeBehaviour>();
            flee.animationType = BirdsFleeBehaviour.BirdAnimationType.BlackShort;
            // Equal minimum and maximum times make the flight last exactly 1 s, so the 10 unit
            // distance can be checked then.
            flee.minFleeTime = flee.maxFleeTime = 1f;
            flee.distanceToTravel = 10f;
            GameObject insects = Scenes.Make("Insects");
            // Emits three particles, which are read back after the room enters.
            insects.AddComponent<ParticleSystem>().Emit(3);
            insects.AddComponent<InsectsSwarmTrigger>().gravityOnChange = -0.5f;
        }, 0.2f);
        GameObject birdsObject = GameObject.Find("Birds");
        birdsObject.GetComponent<BirdsFleeBehaviour>().activate();
        Assert.Contains("blackFlee", birdsObject.GetComponent<Animator>().triggers);
        EngineLoop.Run(1f);
        Assert.Equal(10f, birdsObject.transform.position.magnitude, 3);
        Assert.True(birdsObject.transform.position.y > 0f);
        // The object still exists at 4.9 s after activation and is gone by 5.1 s.
        EngineLoop.Run(3.9f);
        Assert.True(birdsObject != null);
        EngineLoop.Run(0.2f);
        Assert.True(birdsObject == null);

        ParticleSystem swarm = GameObject.Find("Insects").GetComponent<ParticleSystem>();
        swarm.Play();
        GameObject.Find("Insects").SendMessage("OnTriggerEnter2D", RoomCollider());
        ParticleSystem.Particle[] particles = new ParticleSystem.Particle[3];
        swarm.GetParticles(particles);
        Assert.False(swarm.isPlaying);
        Assert.Equal(-0.5f, swarm.main.gravityModifier);
        // After the room enters, each particle should move level or upward faster than 7.9 with
        // 0.5 s of life left.
        Assert.All(particles, p => Assert.True(p.velocity.y >= 0f && p.velocity.magnitude > 7.9f && p.remainingLifetime == 0.5f));
    }
}
