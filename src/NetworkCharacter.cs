/*
 * Applies positionToSet on the next Update after setPosition is raised, once per raising.
 */
using UnityEngine;

public class NetworkCharacter : Photon.MonoBehaviour {
    public Vector3 positionToSet;
    public bool setPosition;

    void Update () {
        if(setPosition) {
            transform.position = positionToSet;
            setPosition = false;
        }
    }
}
