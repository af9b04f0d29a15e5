using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// UI elements that are shown once the frag limit is chosen
/// </summary>
public class DeatmatchOnFragHandler : MonoBehaviour {
    public List<GameObject> onFragElement;
    
	public void Update () {
        foreach (var item in onFragElement) {
            item.SetActive(DeathmatchController.fragsSelected);
        }
	}
}
