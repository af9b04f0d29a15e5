/*
 * Adds a flicker of face and addon sprites on top of the character move. After each move update,
 * two countdowns run. When one drops below zero, its image gets a random sprite from its array and
 * a new wait of 0.21 to 1.21 seconds. Both countdowns start at 0, so both images change on the
 * first frame.
 */
using UnityEngine;

public class CutceneFaceAnimation : CutceneCharacterAnimation 
{
	
	
	public UnityEngine.UI.Image addon;
	public UnityEngine.UI.Image face;
	public Sprite[] addons;
	public Sprite[] faces;
	
	float timeoutFace = 0;
	float timeoutAddon = 0;
	
	public override void StartEx()
	{
		base.StartEx ();
		if (addon) {
			addon.overrideSprite = addons [0];
		}
		if (face) {
			face.overrideSprite = faces [0];
		}
	}
	
	public override void UpdateEx () 
	{
		base.UpdateEx ();
		
		timeoutFace -= Time.deltaTime;
		timeoutAddon -= Time.deltaTime;
		if (face && timeoutFace < 0) {
			face.overrideSprite = faces [Random.Range (0, faces.Length)];
			timeoutFace = Random.Range (0.21f, 1.21f);
		}
		
		if (addon && timeoutAddon < 0) {
			addon.overrideSprite = addons [Random.Range (0, addons.Length)];
			timeoutAddon = Random.Range (0.21f, 1.21f);
		}
	}
}
