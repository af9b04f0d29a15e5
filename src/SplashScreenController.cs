/*
 * Shows each splash image in turn, then loads the main menu. All images start transparent, and a
 * short first timeout brings up the first one. Each image fades in over a second and holds for
 * splashScreenDuration plus 2.5 seconds of timeout. It begins fading out once less than 1.5
 * seconds remain. After the last image, a final 1.5-second wait passes before the index runs past
 * the array and the scene loads.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SplashScreenController : MonoBehaviour
{
    private float timeout;

    public float splashScreenDuration = 2f;

    /// <summary>
    /// -1 means no image has been shown, so the first timeout only advances to index 0.
    /// </summary>
    public int splashInx = -1;

    public Image[] splash;

    // Start is called before the first frame update
    void Start()
    {
        //hide cursor
        if (!Debug.isDebugBuild)
        {
            // Builds that are not debug builds lock and hide the cursor.
            Cursor.lockState = CursorLockMode.Locked;
            Cursor.visible = false;
        }

        for(int i = 0; i < splash.Length; i++)
        {
            splash[i].color = new Color(1f, 1f, 1f, 0f);
        }

        timeout = 0.2f;
    }

    // Update is called once per frame
    void Update()
    {
        if(splashInx >= splash.Length)
        {
            LoadingSceneController.LoadScene(LoadingType.MainMenu);
            return;
        }

        if(timeout > 0f)
        {
            timeout -= Time.deltaTime;

            if(timeout < 1.5f)
            {
                if(splashInx >= 0)
                    splash[splashInx].DOFade(0f, 1f);
            }

            if(timeout < 0f)
            {
                splashInx += 1;
                if(splashInx < splash.Length)
                {
                    // e.g. splashScreenDuration 2 gives 4.5 seconds: one to fade in, then the
                    // fade-out starts 1.5 seconds before the next image.
                    timeout = splashScreenDuration + 2.5f;
                    splash[splashInx].DOFade(1, 1f);
                }
                else
                {
                    timeout = 1.5f;
                }
            }
        }
    }
}
