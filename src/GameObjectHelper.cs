/*
 * Static scene and angle utilities: name lookups in the scene hierarchy and conversions between
 * angle ranges.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using System.Linq;

public static class GameObjectHelper {

  /// <summary>
  /// Checks only the direct children of the active scene's root objects, not the roots themselves
  /// or deeper levels; returns the first name match or null.
  /// </summary>
  public static GameObject findAllObjects(string objectName) {
    List<GameObject> rootObjects = SceneManager.GetActiveScene().GetRootGameObjects().ToList();

    foreach (GameObject rootObj in rootObjects)
    {
        foreach (Transform child in rootObj.transform)
        {
            if(child.name == objectName)
            {
                return child.gameObject;
            }
        }
    }
    return null;
     
  }



  // Wraps angles above 180 into the negative range.
  public static float WrapAngle(float angle) {
    // The C# remainder keeps the sign, so 450 becomes 90 and 270 becomes -90, while -270 stays
    // -270.
    angle%=360;
    if(angle >180)
      return angle - 360;
    return angle;
  }

  // Maps negative angles into the 0 - 360 range.
 public static float UnwrapAngle(float angle) {
    if(angle >=0)
      return angle;
    // An input of -30 gives 30 here, so the result is 330.
    angle = -angle%360; 
    return 360-angle;
  }



  /// <summary>
  /// Tries Find on the direct children first, then recurses depth-first into each child.
  /// </summary>
  public static Transform FindDeepChild(this Transform aParent, string aName) {
    Transform result = aParent.Find(aName);
    if (result!=null)
      return result;
    foreach(Transform child in aParent)      {
      result = child.FindDeepChild(aName);
      if (result != null)
        return result;
    }
    return null;
}
}
