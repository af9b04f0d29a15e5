using UnityEngine;

/// <summary>
/// Script class for locking application at 60 FPS and turning vsync off.
/// Vsync disable is technically not nessesery since this is Unity 5.With new version of Unity VSYNC is off by default.)
/// </summary>
public class FrameRateSettings : MonoBehaviour {

    public bool lock60Fps = true;

    public bool turnOffVsync = true;

	// Use this for initialization
	void Start () {

        // Sets the target frame rate to 60 only when lock60Fps is set.
        if (lock60Fps)
        {
            Application.targetFrameRate = 60;
        }

        // Zero vSyncCount is needed for targetFrameRate to take effect, since vsync otherwise sets
        // the rate.
        if(turnOffVsync)
        {
            QualitySettings.vSyncCount = 0;
        }
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
