/*
 * Flashes a white sprite over a furniture piece while it is outside the room space in multiplayer.
 * In single player, Start destroys the sprite and this component; otherwise it finds the RoomSpace
 * object, builds the two colours from the sprite's colour and hides the sprite. Leaving a collider
 * with the room space's tag turns indicating on, and entering one turns it off and clears the
 * sprite. While indicating, Update pulses alpha between 0 and alphaMaxValue. The component removes
 * itself once the level controller marks the room destroyed.
 */
using UnityEngine;

public class FurnitureOutsideNotificator : MonoBehaviour
{
    public SpriteRenderer whiteSprite;
    public float transitionSpeed;
    /// <summary>
    /// Peak alpha of the pulse, so the sprite is never fully opaque.
    /// </summary>
    [Range(0, 0.9f)]
    public float alphaMaxValue;

    private Transform roomSpace;
    private bool indicating;

    private Color transparentColor;
    private Color destColor;

    private bool singlePlayer;
    private LevelDamageLimitController dmgController;

    void Start()
    {
        dmgController = GameObject.FindGameObjectWithTag("GameController").GetComponent<LevelDamageLimitController>();

        singlePlayer = !MechanicsHelper.isMultiplayer();
        if (singlePlayer)
        {
            Destroy(whiteSprite.gameObject);
            Destroy(this);
            return;
        }
        indicating = false;
        whiteSprite.enabled = true;
        roomSpace = GameObject.FindGameObjectWithTag("RoomSpace").transform;
        initColorClampValues();

        whiteSprite.gameObject.SetActive(false);
    }

    void Update()
    {
        if (dmgController.roomDestroyed)
        {
            Destroy(this);
            return;
        }

        if (singlePlayer)
        {
            return;
        }

        if (indicating)
        {
            // PingPong moves t from 0 to 1 and back over 2 / transitionSpeed seconds; e.g.
            // transitionSpeed 2 gives half a second each way, with t 0 at alphaMaxValue and t 1
            // fully transparent.
            float t = Mathf.PingPong(Time.time * transitionSpeed, 1);
            whiteSprite.color = Color.Lerp(destColor, transparentColor, t);
        }
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (singlePlayer)
        {
            return;
        }

        // Matching is by tag, so any collider sharing the RoomSpace object's tag counts as the
        // room space.
        if (collision.tag == roomSpace.tag)
        {
            indicating = false;
            whiteSprite.gameObject.SetActive(false);
            Color transparent = new Color(whiteSprite.color.r, whiteSprite.color.g, whiteSprite.color.b, 0f);
            whiteSprite.color = transparent;
        }
    }

    void OnTriggerExit2D(Collider2D collision)
    {
        if (singlePlayer)
        {
            return;
        }

        if (collision.tag == roomSpace.tag)
        {
            indicating = true;
            whiteSprite.gameObject.SetActive(true);
        }
    }


    void initColorClampValues()
    {
        destColor = new Color(whiteSprite.color.r, whiteSprite.color.g, whiteSprite.color.b, alphaMaxValue);
        transparentColor = new Color(whiteSprite.color.r, whiteSprite.color.g, whiteSprite.color.b, 0f);
    }
}
