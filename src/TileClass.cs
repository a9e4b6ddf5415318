/*
 * Holds per-tile data and swaps the tile's MeshRenderer material between inRangeTexture and
 * normalTexture whenever InRange is set.
 */
using UnityEngine;

public class TileClass : MonoBehaviour {

    private string tileName;
    public Material inRangeTexture;
    public Material normalTexture;
    /// <summary>
    /// Writing this field directly skips UpdateTexture; the InRange setter does not.
    /// </summary>
    public bool inRange;
    public string room;

    void Start () {
        
    }
    
    void Update () {
    
    }

    public string TileName {
        get { return tileName; }
        set { tileName = value; }
    }

    public bool InRange {
        get { return inRange; }
        set { inRange = value; UpdateTexture(); }
    }

    public void UpdateTexture() {
        if(inRange) {
            GetComponent<MeshRenderer>().material = inRangeTexture;
        }
        else {
            GetComponent<MeshRenderer>().material = normalTexture;
        }
    }
}
