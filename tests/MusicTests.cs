/*
 * Each test drives the engine loop and then reads audio state off components. The first test
 * follows one music manager from the main menu into W0L1 and then to the credits. Along the way it
 * checks which clip plays, the clip history and how the volume dips and recovers for the end
 * screen. The second test builds a level with a waterfall ambience, a room with wall sounds, a
 * cart and a gramophone horn. It then moves the camera, adds colliders, changes the cart's
 * velocity and zeroes the music setting, and asserts how each sound source or effect reacts.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Music across scenes and the level's ambient and movement sounds (J14), the gramophone horn (J13).</summary>
public class MusicTests : EngineTest
{
    [Fact]
    public void MusicFollowsTheWorldsPlaylistDucksForTheEndScreenAndMutesOnListedScenes()
    {
        // Scenes must be registered before any of them can be loaded by name.
        Scenes.RegisterAll();
        EngineLoop.LoadScene("0Main_menu");
        // One step lets the music manager pick and start the menu clip, which is the first clip of
        // selector entry 0.
        EngineLoop.Step();
        MusicPlaylistManager music = MusicPlaylistManager.Instance;
        AudioClip menuSong = music.scenesMusicSelector[0].musicbg[0];
        Assert.Equal(menuSong, music.audioSource.clip);
        Assert.True(music.audioSource.isPlaying);

        // This goes through the loading controller as the game does, then runs the loop until W0L1
        // is active.
        LoadingSceneController.LoadScene("W0L1");
        Program.RunUntilScene("W0L1", 1f);
        EngineLoop.Run(60f);
        Assert.Contains(music.audioSource.clip, music.scenesMusicSelector[1].musicbg);
        // The played list keeps the history of started clips, so entry 0 still shows that the menu
        // song came first after the switch to the world's playlist.
        Assert.Equal(menuSong, music.audioSource.played[0]);

        // The dip is timed: half a second in, the volume is between 0.1 and 0.2, and one second
        // later it is back to 1 within three decimals.
        music.adjustEndGameScreenMusicVolume(1f);
        EngineLoop.Run(0.5f);
        Assert.InRange(music.audioSource.volume, 0.1f, 0.2f);
        EngineLoop.Run(1f);
        Assert.Equal(1f, music.audioSource.volume, 3);

        LoadingSceneController.LoadScene("EndGameCredits");
        Program.RunUntilScene("EndGameCredits", 1f);
        EngineLoop.Run(0.5f);
        Assert.False(music.audioSource.isPlaying);
        // The count is recorded and then checked after two more seconds, which proves no further
        // clip is started on this scene and that playback did not just happen to be stopped at one
        // moment.
        int played = music.audioSource.played.Count;
        EngineLoop.Run(2f);
        Assert.Equal(played, music.audioSource.played.Count);
    }

    [Fact]
    public void AmbienceRoomAndMovementSoundsFollowTheLevel()
    {
        LoadLevel(() =>
        {
            GameObject waterfall = Scenes.Make("Waterfall");
            AudioSource rush = waterfall.AddComponent<AudioSource>();
            rush.clip = new AudioClip("rush", 10f);
            // The camera is later moved to x = 20, which is more than this maxDistance of 12 away,
            // and that alone stops the ambience.
            rush.maxDistance = 12f;
            waterfall.AddComponent<AmbientSoundHandler>();
            GameObject room = Room();
            GameObject walls = Scenes.Make("RoomSounds", null, room.transform);
            walls.AddComponent<AudioSource>().clip = new AudioClip("thud", 0.5f);
            // The LeftSide collider sits at local y 10, so the colliders placed at y 10 below lie
            // right beside it.
            Scenes.Make("LeftSide", null, walls.transform).AddComponent<BoxCollider2D>().transform.localPosition = new Vector3(0f, 10f, 0f);
            walls.AddComponent<RoomSoundTrigger>();
            GameObject cart = Scenes.Make("Cart");
            cart.AddComponent<Rigidbody2D>();
            cart.AddComponent<AudioSource>().clip = new AudioClip("wheels", 10f);
            // With a threshold of 1, a speed of 3 starts the wheel sound and a speed of zero stops
            // it within 0.2 seconds.
            cart.AddComponent<ObjectPlaySoundOnMovement>().volumeVelocityTreshold = 1f;
            GameObject horn = Scenes.Make("Horn");
            horn.AddComponent<ParticleSystem>();
            GramophoneHornEffect effect = horn.AddComponent<GramophoneHornEffect>();
            // resizeMagnitude bounds the pulse, so after half a second the horn's x scale is above
            // 1 and at most 1.5.
            effect.resizeMagnitude = 1.5f;
            effect.resizingSpeed = 1f;
            effect.musicMixerParamName = GlobalSoundGameController.musicMixerTag;
            effect.masterMixerParamName = GlobalSoundGameController.masterMixerTag;
            effect.particleNotes = new List<ParticleSystem> { horn.GetComponent<ParticleSystem>() };
        });
        AudioSource ambience = GameObject.Find("Waterfall").GetComponent<AudioSource>();
        Assert.True(ambience.isPlaying);
        Camera.main.transform.position = new Vector3(20f, 0f, -10f);
        EngineLoop.Step();
        Assert.False(ambience.isPlaying);

        AudioSource thud = GameObject.Find("RoomSounds").GetComponent<AudioSource>();
        Assert.False(thud.isPlaying);
        // A plain collider beside the walls leaves the thud silent. Only the collider on the
        // LevelWall layer below makes it play.
        Scenes.Make("PlayerBeside").AddComponent<BoxCollider2D>().transform.position = new Vector3(0.5f, 10f, 0f);
        EngineLoop.Step();
        Assert.False(thud.isPlaying);
        GameObject wall = Scenes.Make("Wall");
        wall.layer = LayerMask.NameToLayer("LevelWall");
        wall.AddComponent<BoxCollider2D>().transform.position = new Vector3(-0.5f, 10f, 0f);
        EngineLoop.Step();
        Assert.True(thud.isPlaying);

        Rigidbody2D cart = GameObject.Find("Cart").GetComponent<Rigidbody2D>();
        cart.velocity = new Vector2(3f, 0f);
        EngineLoop.Step();
        Assert.True(GameObject.Find("Cart").GetComponent<AudioSource>().isPlaying);
        cart.velocity = Vector2.zero;
        EngineLoop.Run(0.2f);
        Assert.False(GameObject.Find("Cart").GetComponent<AudioSource>().isPlaying);

        Transform horn = GameObject.Find("Horn").transform;
        EngineLoop.Run(0.5f);
        Assert.True(horn.localScale.x > 1f && horn.localScale.x <= 1.5f);
        Assert.True(horn.GetComponent<ParticleSystem>().isPlaying);
        // A music volume of 0 is stored and then applied by leaving the sound settings. After one
        // step the horn is back at scale 1 and its notes stop.
        PlayerPrefs.SetFloat(GlobalSoundGameController.musicMixerTag, 0f);
        GameObject.Find("IngameMenu").GetComponent<IngameMenuController>().exitSoundSettingsButtonAction();
        EngineLoop.Step();
        Assert.Equal(1f, horn.localScale.x);
        Assert.False(horn.GetComponent<ParticleSystem>().isPlaying);
    }
}
