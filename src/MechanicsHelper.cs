/*
 * Static queries about the current level: the player count, the enabled objective on the
 * GameController, and world and level identifiers read from fixed character positions in the
 * active scene's name.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using UnityEngine.SceneManagement;

public class MechanicsHelper :MonoBehaviour {

  public static bool isMultiplayer() {
    if (GameObject.FindGameObjectsWithTag("Player").Length == 2)
      return true;
    return false;
    
  }

  public static float getVolumeFromSlider(float p) {
    if (p<=0) return -80f;
    // Log base 100 times 100, so 1 gives 0 and 0.1 gives -50; zero or below is pinned to -80.
    return Mathf.Log(p,100)*100;
  }

  public static bool isAproximate(float a, float b, float tolerance) {
    return (Mathf.Abs(a-b)<=tolerance);
  }

  public static ObjectiveBase getObjectiveScript() { //Find the currently active objective script
    List<ObjectiveBase> objectiveList = GameObject.FindGameObjectWithTag("GameController").GetComponents<ObjectiveBase>().ToList();

    foreach (ObjectiveBase objective in objectiveList) {
      if (objective.enabled)
        return objective;
    }

    return null;
  }

  public static int getWorldIdFromSceneName(bool laboratory = false) {
    if (laboratory)
      return 0;

    string sceneName = SceneManager.GetActiveScene().name;
    int result = 0;
    // TryParse leaves 0 when the second character is not a digit; names shorter than two
    // characters throw.
    int.TryParse(sceneName[1].ToString(),out result);
    return result;
  }

  public static int getLevelIdFromSceneName() {
    string sceneName = SceneManager.GetActiveScene().name;
    int result = 0;
    // Same scheme on the fourth character: a name with '2' there gives level 2.
    int.TryParse(sceneName[3].ToString(),out result);
    return result;
  }

  public static string getWorldPrefix() {
    return SceneManager.GetActiveScene().name.Substring(0,2);
  }

  public static string getLevelName() {
    return SceneManager.GetActiveScene().name;
  }

  public static string getLevelPrefix() {
    return SceneManager.GetActiveScene().name.Substring(0,4);
  }
}
