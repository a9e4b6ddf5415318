/*
 * Switches between the day and night chat objects, activating one and deactivating the other.
 */
using UnityEngine;

public class TimeToggleScript : MonoBehaviour {
    public GameObject dayChat;
    public GameObject nightChat;

    public void BeginDayChat() {
        dayChat.SetActive(true);
        nightChat.SetActive(false);
    }

    public void BeginNightChat() {
        nightChat.SetActive(true);
        dayChat.SetActive(false);
    }
}
