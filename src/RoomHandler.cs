using UnityEngine;

/// <summary>
/// Sits on a room; DungeonHandler hides and reveals the room through it.
/// </summary>
public class RoomHandler : MonoBehaviour {
    public void HideRoom() {
        gameObject.SetActive(false);
    }

    public void RevealRoom() {
        gameObject.SetActive(true);
    }
}
