/*
 * Checks HUD helpers in a co-op level: the off-screen marker that tracks Joe, the top panel fade
 * near the screen top, the furniture warning at the exit, fades when the room is destroyed, the
 * scrolling strip that wraps, and the debug info toggle. LoadCoopLevel adds Joe before the test's
 * own objects, so their setup can find him. HudImage makes a bare UI Image for the components that
 * fade or move.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>In-level HUD and co-op helpers (J12).</summary>
public class HudTests : EngineTest
{
    static void LoadCoopLevel(System.Action extra)
    {
        // Joe is made before extra runs, so GameObject.Find("Joe") inside extra succeeds.
        LoadLevel(() => { Joe().AddComponent<SpriteRenderer>(); extra(); });
    }

    static Image HudImage(string name)
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        return go.AddComponent<Image>();
    }

    [Fact]
    public void CoopWarningsAndMarkersFollowTheGame()
    {
        LoadCoopLevel(() =>
        {
            GameObject warning = Scenes.Make("FurnitureWarning");
            warning.AddComponent<UIMPFurnitureOutsideOfRoomWarning>();
            Scenes.Make("WarningText", null, warning.transform);
            GameObject marker = Scenes.Make("Arrow");
            marker.AddComponent<SpriteRenderer>();
            marker.AddComponent<MarkerContainer>();
            EngineLoop.Prefab(marker);
            GameObject.Find("Joe").AddComponent<ObjectOutsideOfCameraTracker>().markerPrefab = marker;
            UITopPanelFadeout fade = Scenes.Make("TopPanel").AddComponent<UITopPanelFadeout>();
            fade.imageColorsToFade = new List<MaskableGraphic> { HudImage("PanelImage") };
            fade.alphaTarget = 0.2f;
            fade.fadeSpeed = 4f;
            GameObject.Find("Jim").AddComponent<GameObjectCameraClamp>();
            GameObject.Find("Joe").AddComponent<GameObjectCameraClamp>().enabled = false;
            HudImage("Badge").gameObject.AddComponent<UIElementFadeOutOnRoomDestroy>();
        });
        GameObject joe = GameObject.Find("Joe");
        // At x 30 Joe is off the right edge, so the tracker spawns its marker clone and pins it to
        // the viewport's right edge.
        joe.transform.position = new Vector3(30f, 0f, 0f);
        EngineLoop.Step();
        GameObject arrow = GameObject.Find("Arrow(Clone)");
        Assert.True(arrow != null);
        Assert.Equal(SCREENEDGE.RIGHT, joe.GetComponent<ObjectOutsideOfCameraTracker>().edge);
        Assert.Equal(Camera.main.ViewportToWorldPoint(new Vector3(1f, 0.5f, 0f)).x, arrow.transform.position.x, 2);
        // Straight below the camera, the marker is expected to point down, at 270 degrees.
        joe.transform.position = new Vector3(0f, -30f, 0f);
        EngineLoop.Step();
        Assert.Equal(270f, arrow.transform.eulerAngles.z, 2);
        joe.transform.position = Vector3.zero;
        EngineLoop.Step();
        Assert.False(arrow.activeSelf);

        // Jim is placed 0.9 units under the top centre of the view. Within 0.5 seconds at fade
        // speed 4 the panel reaches its 0.2 alpha target.
        GameObject.Find("Jim").transform.position = Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 1f, 0f)) - new Vector3(0f, 0.9f, 0f);
        EngineLoop.Run(0.5f);
        Assert.Equal(0.2f, GameObject.Find("PanelImage").GetComponent<Image>().color.a, 3);

        Collider2D exit = GameObject.FindGameObjectWithTag("Exit").GetComponent<Collider2D>();
        // Reaching the exit leaves the warning text in place.
        foreach (GameObject trigger in GameObject.FindGameObjectsWithTag("ExitTrigger")) trigger.SendMessage("OnTriggerEnter2D", exit);
        EngineLoop.Step();
        Assert.True(GameObject.Find("WarningText") != null);

        // Once the room is destroyed, the badge fades to zero alpha and the marker's renderer is
        // turned off.
        Room().GetComponent<RoomDamageHandler>().instantDestroy();
        EngineLoop.Run(0.6f);
        Assert.Equal(0f, GameObject.Find("Badge").GetComponent<Image>().color.a, 3);
        Assert.False(arrow.GetComponent<SpriteRenderer>().enabled);
    }

    [Fact]
    public void RepeaterScrollsAndWrapsAndDebugInfoTogglesInDebugBuilds()
    {
        LoadCoopLevel(() =>
        {
            Image strip = HudImage("Clouds");
            strip.sprite = new Sprite { rect = new Rect(0f, 0f, 200f, 50f) };
            UIRectTransformRepeater repeater = strip.gameObject.AddComponent<UIRectTransformRepeater>();
            repeater.moveSpeed = 100f;
            GameObject debug = new GameObject("DebugInfo", typeof(RectTransform));
            UIDebugInfoHandler handler = debug.AddComponent<UIDebugInfoHandler>();
            handler.levelNameText = Scenes.Make("DebugLevel", null, debug.transform).AddComponent<Text>();
        });
        RectTransform clouds = (RectTransform)GameObject.Find("Clouds").transform;
        // The strip's width follows the 200-wide sprite rect. It moves at 100 per second, so 1.5
        // seconds would take x from 40 to 190; the 85 to 100 range shows it wrapped.
        Assert.Equal(40f, clouds.anchoredPosition.x, 1);
        Assert.Equal(200f, clouds.sizeDelta.x);
        EngineLoop.Run(1.5f);
        Assert.InRange(clouds.anchoredPosition.x, 85f, 100f);

        // The finally block puts the flag back, so later tests do not run as debug builds.
        Debug.isDebugBuild = true;
        try
        {
            // P shows the panel with the loaded scene's name, W0L1. A second P hides it, and Find
            // then returns null for the inactive text.
            Program.Press(KeyCode.P);
            Assert.Equal("Level: W0L1", GameObject.Find("DebugLevel").GetComponent<Text>().text);
            Program.Press(KeyCode.P);
            Assert.True(GameObject.Find("DebugLevel") == null);
        }
        finally { Debug.isDebugBuild = false; }
    }
}
