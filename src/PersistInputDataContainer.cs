/*
 * Asset holding an NXRootModule reference, hidden from the Inspector.
 */
using UnityEngine;

[CreateAssetMenu]
public class PersistInputDataContainer : ScriptableObject 
{
	
	[HideInInspector]
	public NXRootModule NXRoot;
	
}
