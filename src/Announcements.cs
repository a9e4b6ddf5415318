/*
 * Puts turnTextures[turnNumber] on this object's GUITexture; an index past the array throws.
 */
using UnityEngine;

public class Announcements : MonoBehaviour {
    public Texture[] turnTextures;

    public void UpdateTextureForTurnNumber(int turnNumber) {
        GetComponent<GUITexture>().texture = turnTextures[turnNumber];
    }
}
