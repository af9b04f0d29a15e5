/*
 * Shows a debug text listing every Furniture-tagged object with its current hp. The list is
 * gathered once in Start, so objects created later are left out. Each frame the Text is cleared
 * and rebuilt with one "name hp:value" line per entry.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FurnitureHpInfo : MonoBehaviour
{
    
    private Text _hpText;

    private List<FurnitureProperties> furnitures;
    
    // Use this for initialization
    void Start ()
    {
        _hpText = GetComponent<Text>();
        furnitures = new List<FurnitureProperties>();
        
        foreach (var furnish in GameObject.FindGameObjectsWithTag("Furniture"))
        {
            furnitures.Add(furnish.GetComponent<FurnitureProperties>());
        }
    }
    
    
    void Update () 
    {
        _hpText.text = string.Empty;
        
        foreach (var furniture in furnitures)
        {
            _hpText.text += furniture.gameObject.name + " hp:" + 
                            furniture.ActualHp + "\n";
        }
    }
}
