/*
 * Static shortcuts that set Time.timeScale: 1 for normal speed, 0 to pause.
 */
using UnityEngine;

public class TimeHelper : MonoBehaviour {

  public static void startTime() {
    Time.timeScale = 1f;
  }
  public static void stopTime() {
    Time.timeScale = 0.0f;
  }
    public static void setTime(float t) {
    Time.timeScale = t;
  }
}
