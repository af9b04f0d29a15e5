/*
 * Keeps a single persistent root object across scene loads. The first instance detaches from its
 * parent and survives scene changes. It then registers itself with the shared input data container
 * and as the static root. Any later duplicate destroys itself.
 */
using System;
using UnityEngine;

public class NXRootModule : MonoBehaviour {

    public static NXRootModule root = null;
    public bool _nxInit = false;
    public PersistInputDataContainer Game;
    
    private static Boolean _nxIO = false;

    public static void NX_InitIO()
	{
        _nxIO = false;
	}

	public void NX_Init()
	{
        _nxInit = false;
	}

    public const string mountName = "Save";
	
	public static String FilePathFor(String file)
	{
		return String.Format("{0}:/{1}",mountName, file);
	}

    private void Awake()
    {
        if (root == null)
        {
            transform.parent = null;
            DontDestroyOnLoad(this.gameObject);
            NX_Init();
            Game.NXRoot = this;
            root = this;
        }
        else if (root != this)
        {
            Destroy(this.gameObject);
        }
    }

    void Update () {
	
	}
}
