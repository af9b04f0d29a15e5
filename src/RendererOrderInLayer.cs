using UnityEngine;

/// <summary>
/// Class for keeping the renderer's order in layer
/// </summary>
public class RendererOrderInLayer : MonoBehaviour {

    public int orderInLayer;

    private Renderer mr;

    void Start()
    {
        mr = GetComponent<Renderer>();
        mr.sortingOrder = orderInLayer;
    }

    /// <summary>
    /// Reapplies orderInLayer whenever something else changes the sorting order.
    /// </summary>
    void Update()
    {
        if(mr.sortingOrder != orderInLayer)
        {
            mr.sortingOrder = orderInLayer;
        }
    }

}
