/*
 * Sets up visual effect components in level W1L1, advances the engine loop in chosen slices, and
 * asserts interpolated vignette intensity, colours, scales and sprites at those moments. Loading
 * W1L1 also decides which world entry TextureChangeByWorld picks.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.PostProcessing;
using Xunit;

/// <summary>Visual effects (J23): vignette, post-processing, colour ping-pong, sprite switching, world textures.</summary>
public class VisualEffectsTests : EngineTest
{
    [Fact]
    public void VignetteFollowsTheRoomAndFadesInWhenTheRoomEnters()
    {
        PostProcessingProfile day = ScriptableObject.CreateInstance<PostProcessingProfile>();
        LoadLevel(() =>
        {
            PostProcessingProfile profile = ScriptableObject.CreateInstance<PostProcessingProfile>();
            // The 0.6 target intensity is what the fade-in should end at.
            profile.vignette.setIntensity(0.6f);
            GameObject.Find("Main Camera").AddComponent<PostProcessingBehaviour>().profile = profile;
            Room().AddComponent<VignetteFollow>();
            GameObject zone = Scenes.Make("DarkZone");
            VignetteHandler handler = zone.AddComponent<VignetteHandler>();
            handler.type = VignetteHandler.Type.FadeIn;
            handler.fadeSpeed = 1.2f;
            PostprocessProfilesChangerW7 changer = zone.AddComponent<PostprocessProfilesChangerW7>();
            changer.cam03 = GameObject.Find("Main Camera").GetComponent<Camera>();
            GameObject night = Scenes.Make("NightCamera");
            night.AddComponent<Camera>();
            night.AddComponent<PostProcessingBehaviour>();
            changer.cam05 = night.GetComponent<Camera>();
            changer.profile05day = day;
        }, 1f / 60f, "W1L1");
        VignetteModel vignette = GameObject.Find("Main Camera").GetComponent<PostProcessingBehaviour>().profile.vignette;
        Room().transform.position = new Vector3(3f, 0f, 0f);
        EngineLoop.Run(0.2f);
        // Center x is 0.5 plus half of the room's x over 5 times the 1920x1080 aspect. With x = 3:
        // 5 × 1.778 ≈ 8.889, 3 / 8.889 ≈ 0.3375, halved ≈ 0.169, giving about 0.669.
        Assert.Equal(0.5f + 3f / (5f * 1920f / 1080f) / 2f, vignette.settings.center.x, 4);
        // The fade-in handler holds intensity at 0 until the room enters its zone.
        Assert.Equal(0f, vignette.Intensity);

        GameObject.Find("DarkZone").SendMessage("OnTriggerEnter2D", Room().GetComponent<Collider2D>());
        EngineLoop.Run(0.25f);
        // Fade speed 1.2 over 0.25 s gives 0.3, inside this range. After a further 0.5 s, 0.9
        // would overshoot, so intensity is held at 0.6.
        Assert.InRange(vignette.Intensity, 0.25f, 0.35f);
        EngineLoop.Run(0.5f);
        Assert.Equal(0.6f, vignette.Intensity);
        // The same room entry reaches the changer on DarkZone. It switches off the main camera's
        // post-processing and gives the night camera the day profile.
        Assert.False(GameObject.Find("Main Camera").GetComponent<PostProcessingBehaviour>().enabled);
        Assert.Equal(day, GameObject.Find("NightCamera").GetComponent<PostProcessingBehaviour>().profile);
    }

    [Fact]
    public void ColoursSpritesAndScalesChangeOverTime()
    {
        Sprite first = new Sprite { name = "first" }, second = new Sprite { name = "second" }, jungle = new Sprite { name = "jungle" };
        LoadLevel(() =>
        {
            SpriteRendererColorPingPong pingPong = Scenes.Make("Lamp").AddComponent<SpriteRendererColorPingPong>();
            pingPong.gameObject.AddComponent<SpriteRenderer>();
            pingPong.color1 = Color.black;
            pingPong.color2 = Color.white;
            // A 1 s tween from black to white puts red near 1 at 1 s and back near 0 at 2 s.
            pingPong.durationOfTween = 1f;
            GameObject neon = Scenes.Make("Neon");
            neon.AddComponent<SpriteRenderer>();
            SpriteSwitcher switcher = neon.AddComponent<SpriteSwitcher>();
            switcher.spritesToChange = new List<Sprite> { first, second };
            switcher.timeToChange = 0.5f;
            GameObject water = Scenes.Make("Water");
            water.AddComponent<SpriteRenderer>();
            ObjectChangeColorsFromSprite colours = water.AddComponent<ObjectChangeColorsFromSprite>();
            colours.firstColor = Color.black;
            colours.secondColor = Color.white;
            colours.timeToChange = 2f;
            GameObject tree = Scenes.Make("Tree");
            tree.AddComponent<SpriteRenderer>();
            tree.AddComponent<TextureChangeByWorld>().worldTextures = new List<TextureChangeByWorld.WorldTex>
            {
                new TextureChangeByWorld.WorldTex { worldPrefix = "W0", textureToWorld = first },
                new TextureChangeByWorld.WorldTex { worldPrefix = "W1", textureToWorld = jungle },
            };
            GameObject pulse = Scenes.Make("Pulse");
            ScaleTweenEffect scale = pulse.AddComponent<ScaleTweenEffect>();
            scale.scaleSize = 2f;
            // Doubling over 1 s gives x = 2 at 1 s and back to 1 at 2 s.
            scale.timeToScale = 1f;
        }, 1f / 60f, "W1L1");
        // The level name W1L1 matches the W1 prefix, so the jungle sprite is chosen.
        Assert.Equal(jungle, GameObject.Find("Tree").GetComponent<SpriteRenderer>().sprite);
        Assert.Equal(first, GameObject.Find("Neon").GetComponent<SpriteRenderer>().sprite);

        EngineLoop.Run(0.5f);
        Assert.Equal(0.5f, GameObject.Find("Water").GetComponent<SpriteRenderer>().color.r, 1);
        EngineLoop.Run(0.5f);
        Assert.InRange(GameObject.Find("Lamp").GetComponent<SpriteRenderer>().color.r, 0.95f, 1f);
        Assert.Equal(2f, GameObject.Find("Pulse").transform.localScale.x, 1);
        // The neon sprite is still the first one after 1 s and is the second by 2.55 s.
        Assert.Equal(first, GameObject.Find("Neon").GetComponent<SpriteRenderer>().sprite);
        EngineLoop.Run(1f);
        Assert.InRange(GameObject.Find("Lamp").GetComponent<SpriteRenderer>().color.r, 0f, 0.05f);
        Assert.Equal(1f, GameObject.Find("Pulse").transform.localScale.x, 1);
        EngineLoop.Run(0.55f);
        Assert.Equal(second, GameObject.Find("Neon").GetComponent<SpriteRenderer>().sprite);
    }
}
