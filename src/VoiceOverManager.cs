/*
 * Holds the voice clips of one cutscene, picked by world and level, and plays them by id.
 */
using UnityEngine;
using System.Collections.Generic;

public class VoiceOverManager : MonoBehaviour {

	public int worldId;
	public int levelId;

	public List<VoiceOver> lib = new List<VoiceOver>();

	/// <summary>
	/// The first clip with the id is played and returned with its duration; with none, len is 1
	/// second and null comes back.
	/// </summary>
	public VoiceOver Play(int id,out float len)
	{

		for (int i=0; i<lib.Count; i++) {
						if (lib [i].id == id) {
								lib [i].Play ();
								len = lib [i].Duratuion ();
							return lib[i];
						}
				}
		len = 1.0f;
		return null;
	}

	public void Init()
	{
		foreach (VoiceOver vo in GetComponentsInChildren<VoiceOver>()) {
						lib.Add (vo);
				}

	}

	public void PlayMusic()
	{
		foreach (CutceneMusic mus in GetComponentsInChildren<CutceneMusic>()) {
				mus.active = true;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
