using UnityEngine;

/// <summary>
/// Base class for every game object, so we can easly pass tags, game object and other stuff.
/// </summary>
public class ObjectBase : MonoBehaviour {

    /// <summary>
    /// Gives subclasses the tag and name of their object without repeating gameObject lookups.
    /// </summary>
    protected string gameObjectTag
    {
        get
        {
            return this.gameObject.tag;
        }
    }

    protected string gameObjectName
    {
        get
        {
            return this.gameObject.name;
        }
    }
	
}
