/*
 * Keeps the first instance as the singleton; a later copy destroys its own object in Awake. The
 * kept instance shows the versionInfo text asset in versionLabel, or an empty string when no asset
 * is set.
 */
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

public class VersionSystemSingleton : MonoBehaviour
{
    private static VersionSystemSingleton instance = null;
    public static VersionSystemSingleton Instance
    {
        get { return instance; }
        set { }
    }

    public Text versionLabel;
    public TextAsset versionInfo;

    private void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(this.gameObject);
            return;
        }

        instance = this;

        if (versionLabel == null)
        {
            return;
        }

        if (versionInfo == null)
        {
            versionLabel.text = string.Empty;
            return;
        }

        versionLabel.text = versionInfo.text;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
