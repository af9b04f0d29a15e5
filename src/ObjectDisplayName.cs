using UnityEngine;

/// <summary>
/// Class for displaying name of the Object in the tooltip
/// </summary>
public class ObjectDisplayName : ObjectBase {


    /// <summary>
    /// Text shown in the tooltip for this object.
    /// </summary>
    public string objectDisplayName;
	
}
