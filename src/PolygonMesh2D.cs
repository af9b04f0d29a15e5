using UnityEngine;

//This script is based on PolygonCollider2D, PolygonCollider2D is 2D equivelant of MeshCollider and supports triggers as well.
[RequireComponent(typeof(PolygonCollider2D))]
[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(MeshFilter))]
[ExecuteInEditMode]
public class PolygonMesh2D : MonoBehaviour
{
    /// <summary>
    /// Editable settings for a wall mesh built from the PolygonCollider2D outline.
    /// </summary>
    public string defaultLayer = "LevelWall";

    protected PolygonCollider2D polygon;
    protected MeshFilter meshFilter;
    protected MeshRenderer meshRender;
    int pathIndex;

    public bool enableToEdit = false;
    public float zPosition = 0;
    public int orderInLayer = 0;
    public Color materialColor;
}
