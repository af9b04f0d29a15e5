/*
 * Shows a floating "-N" popup for the damage the room took during each interval. Start caches the
 * canvas, text, camera and controllers and sets the timer to floatDuration. LateUpdate moves the
 * text upward every frame. When the timer runs out, it snaps the text back, reads the overall
 * percentage from LevelDamageLimitController and compares it with the previous reading. A drop
 * shows a number that then fades out. The text hides while the in-game menu is paused, and the
 * canvas is switched off once the objective reports the exit zone.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class DmgPoppupRoomIndicator : MonoBehaviour
{
    public float floatSpeed;
    public float floatDuration;
    public float fadeDuration = 0.5f;
    public Vector3 valuePositionOffset;

    private int prevousFurnitureState;
    private float cumulationT;
    private bool floatTriggered;
    private Vector2 defaultPos;

    private LevelDamageLimitController damageController;
    private Canvas canvas;
    private Text value;
    private RectTransform rectT;
    private Color defColor;
    private Camera mainCam;
    private ObjectiveBase objective;
    private IngameMenuController ingameMenu;
    // Start is called before the first frame update
    void Start()
    {
        mainCam = Camera.main;
        canvas = GetComponentInChildren<Canvas>();
        rectT = canvas.GetComponent<RectTransform>();
        value = canvas.gameObject.GetComponentInChildren<Text>();
        damageController = GameObject.FindGameObjectWithTag("GameController").GetComponent<LevelDamageLimitController>();
        objective = MechanicsHelper.getObjectiveScript();
        ingameMenu = GameObject.FindGameObjectWithTag("IngameMenu").GetComponent<IngameMenuController>();
        // Starts at 100, so the first sample measures the drop from a full reading; e.g. a first
        // reading of 92 shows "-8".
        prevousFurnitureState = 100;
        value.text = string.Empty;
        defaultPos = value.rectTransform.anchoredPosition3D;
        cumulationT = floatDuration;
        defColor = value.color;
        // Each popup restarts from this colour, so DOFade begins from this alpha every time a
        // number is shown.
        defColor.a = 3f;
    }

    // Update is called once per frame
    void LateUpdate()
    {
        value.enabled = !ingameMenu.paused;
        if(objective == null)
        {
            objective = MechanicsHelper.getObjectiveScript();
        }

        // If the objective is still not found after the retry above, this dereference has nothing
        // to read.
        if (objective.IsInExitZone)
        {
            canvas.gameObject.SetActive(false) ;
        }

        // One countdown drives both the drift and the sampling: the text rises at floatSpeed units
        // per second until the timer expires.
        cumulationT -= Time.deltaTime;
        value.rectTransform.anchoredPosition3D += new Vector3(0f, floatSpeed) * Time.deltaTime;
        if(cumulationT <= 0f)
        {
            value.rectTransform.anchoredPosition3D = defaultPos;

            int actualFurnitureState = damageController.getOverallPercentageDamage();
            int dmgReceived = prevousFurnitureState - actualFurnitureState;

            if (dmgReceived == 0)
            {
                value.text = string.Empty;
            }
            else if(dmgReceived > 70)
            {
                // A drop above 70 points in one interval shows nothing; e.g. 100 down to 20 gives
                // 80 and leaves the text empty.
                value.text = string.Empty;
            }
            else
            {
                value.color = defColor;
                value.text = "-" + dmgReceived.ToString();
                value.DOFade(0f, fadeDuration);
            }
            // The baseline moves on every sample, including empty or hidden ones, so each popup
            // covers exactly one interval.
            prevousFurnitureState = actualFurnitureState;
            cumulationT = floatDuration;

            // Places the text at the screen point of this object plus valuePositionOffset; this
            // only happens on a sample, so between samples the text drifts from where it was
            // placed.
            value.transform.position = RectTransformUtility.WorldToScreenPoint(mainCam, transform.position + valuePositionOffset);
        }
    }
}
