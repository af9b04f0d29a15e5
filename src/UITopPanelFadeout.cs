/*
 * Fades a set of top-panel graphics toward alphaTarget while any player is near the top edge, and
 * back to their starting alpha once all players have left it. LateUpdate runs a four-state cycle,
 * Visible, In, Invisible, Out. In and Out animate the alpha through fading, and the other two hold
 * it fixed. The component turns itself off outside multiplayer, and also once the room is
 * destroyed or a fade-out is forced.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using UnityEngine.UI;

public class UITopPanelFadeout : MonoBehaviour
{
    public List<MaskableGraphic> imageColorsToFade;
    [Range(0, 1)]
    public float alphaTarget;
    public float fadeSpeed;

    public float topEdgeFadeOffset = 0.9f;

    /// <summary>
    /// Starting alpha of the first graphic, used as the visible level for every graphic.
    /// </summary>
    float defaultAlpha;

    State fadeState;

    List<GameObjectCameraClamp> playerClamps;


    private LevelDamageLimitController dmgController;

    public bool forceFadeOut = false;

    enum State { In, Out, Visible, Invisible }

    void OnEnable()
    {
        if (!MechanicsHelper.isMultiplayer())
        {
            this.enabled = false;
        }
    }

    void Start()
    {
        fadeState = State.Visible;
        playerClamps = new List<GameObjectCameraClamp>(GameObject.FindGameObjectsWithTag("Player").Select(e => e.GetComponent<GameObjectCameraClamp>()));
        defaultAlpha = imageColorsToFade[0].color.a;

        dmgController = GameObject.FindGameObjectWithTag("GameController").GetComponent<LevelDamageLimitController>();
    }

    void LateUpdate()
    {
        if (dmgController.roomDestroyed || forceFadeOut)
        {
            // Disabling stops later LateUpdate calls, but the switch below still runs this frame.
            this.enabled = false;
        }

        switch (fadeState)
        {
            case State.Visible:
                straightColors(defaultAlpha);

                foreach (GameObjectCameraClamp player in playerClamps)
                {
                    // Any single player near the top edge is enough to start the fade.
                    if (player.isTouchingTopByValue(topEdgeFadeOffset))
                       fadeState = State.In;
                }
                
                break;

            case State.Invisible:
                //state gets changed when players are exited 
                int numPlayerOffscreen = 0;
                straightColors(alphaTarget);

                foreach (GameObjectCameraClamp player in playerClamps)
                {
                    if(!player.isTouchingTopByValue(topEdgeFadeOffset))
                    {
                        numPlayerOffscreen++;
                    }
                }

                // The panel fades back only when every player is away from the edge.
                if (numPlayerOffscreen == playerClamps.Count)
                    fadeState = State.Out;

                break;

            case State.In:
                fading(alphaTarget, State.Invisible);
                break;

            case State.Out:
                fading(defaultAlpha, State.Visible);
                break;
        }


    }

    void fading(float Atarget, State nextState)
    {
        foreach (MaskableGraphic g in imageColorsToFade)
        {
            Color targetColor = g.color;
            targetColor.a = Mathf.MoveTowards(targetColor.a, Atarget, fadeSpeed * Time.deltaTime);
            // The state changes as soon as any graphic reaches the target; graphics that share a
            // starting alpha get there in the same frame.
            if (targetColor.a == Atarget)
            {
                fadeState = nextState;
            }

            g.color = targetColor;
        }
    }

    /// <summary>
    /// Sets the alpha at once, with no animation, and keeps each graphic's colour channels.
    /// </summary>
    void straightColors(float Atarget)
    {
        foreach (MaskableGraphic g in imageColorsToFade)
        {
            Color targetColor = g.color;
            targetColor.a = Atarget;

            g.color = targetColor;
        }
    }

}
