/*
 * Drives the child WindRayEmitters. Start gives each emitter the ray direction and the rigidbodies
 * the wind may push, and every Update sets their strength from windGraph.
 */
using UnityEngine;

public class WindController : MonoBehaviour {

  public enum WindDirection { Left, Right };
  public WindDirection windDirection;
  public AnimationCurve windGraph;
  public Rigidbody2D[] rigidAffected;
  WindRayEmitter[] windEmitters;

  // Use this for initialization
  void Start(){
    windEmitters = transform.GetComponentsInChildren<WindRayEmitter>();

    switch (windDirection) {
      case WindDirection.Left:
        foreach (WindRayEmitter emitter in windEmitters) {
          emitter.raycastDirection = Vector3.left;
          emitter.rigids = rigidAffected;
        }
        break;
      case WindDirection.Right:
        foreach (WindRayEmitter emitter in windEmitters) {
          emitter.raycastDirection = Vector3.right;
          emitter.rigids = rigidAffected;
        }
	    break;
    }
  }
  
  // Update is called once per frame
  void Update() {
    foreach (WindRayEmitter emitter in windEmitters) {
      // The curve is sampled at real time since the application started, so it ignores timeScale
      // and does not restart with the scene.
      emitter.windStrenght = windGraph.Evaluate(Time.realtimeSinceStartup);
    }
  }
}
