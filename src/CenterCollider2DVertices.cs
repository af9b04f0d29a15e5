/*
 * Moves a PolygonCollider2D's points so their average sits at the origin, then shifts them by the
 * object's local position; this runs on Awake, in edit mode too.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CenterCollider2DVertices : MonoBehaviour {

    PolygonCollider2D coll;
    Vector2 objPos;
	// Use this for initialization
	void Awake () {
        coll = GetComponent<PolygonCollider2D>();
        objPos = transform.localPosition;
        Vector2[] originalPoints = coll.points;
        Vector2 center = new Vector2(0, 0);

        foreach (var point in coll.points)
        {
            center += point; 
        }

        // The average of the points, e.g. (0,0), (2,0), (2,2) and (0,2) give (1,1), so each point
        // moves by (-1,-1) before the local position is added.
        center /= coll.points.Length;
        for (int i = 0; i < originalPoints.Length; i++)
        {
            originalPoints[i] -= center ;
            originalPoints[i] += objPos;
        }

        coll.points = originalPoints;
	}
}
