/*
 * Holds data only: whether the object is trapped, and the turn its trap was set.
 */
using UnityEngine;

public class Interactable : MonoBehaviour {
    public bool isTrap;
    public int trappedTurn;
}
