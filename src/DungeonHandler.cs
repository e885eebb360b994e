/*
 * Builds the dungeon on the server after the scene loads: a chain of coroutines collects every
 * RoomHandler in the scene, hides them all, waits briefly, runs the item step, then asks
 * CustomNetworkManager to spawn all players. The hide and reveal methods walk that same rooms
 * array.
 */
using System.Collections;
using System.Collections.Generic;
using Mirror;
using UnityEngine;

public class DungeonHandler : NetworkBehaviour {
    [SerializeField] private RoomHandler[] rooms;

    [Server]
    public void OnServerSceneLoaded() {
        StartCoroutine(GenerateDungeon());
    }

    [Server]
    private IEnumerator GenerateDungeon() {
        // Each step is awaited, so players spawn only after every room has been hidden.
        yield return StartCoroutine(GenerateRooms());
        yield return StartCoroutine(GenerateItems());
        Debug.Log("Dungeon Generated. Spawning players.");
        CustomNetworkManager.Instance.SpawnAllPlayers();
    }

    [Server]
    private IEnumerator GenerateRooms() {
        // Replaces whatever array was assigned in the inspector with the rooms found at runtime.
        rooms = FindObjectsByType<RoomHandler>(FindObjectsSortMode.None);
        HideEachRoom();
        yield return new WaitForSeconds(0.1f);
    }

    [Server]
    private IEnumerator GenerateItems() {
        yield return null;
    }

    [Command]
    private void CmdHideEachRoom() {
        RpcHideEachRoom();
    }

    [ClientRpc]
    private void RpcHideEachRoom() {
        HideEachRoom();
    }
    
    private void HideEachRoom() {
        Debug.Log("hiding each room");
        if (rooms.Length == 0) return;
        foreach (RoomHandler room in rooms)
        {
            room.HideRoom();
            
        }
    }

    public void HideAllButCurrentRooms(List<RoomHandler> currentRooms) {
        foreach (RoomHandler room in rooms)
        {
            if (!currentRooms.Contains(room))
                room.HideRoom();
        }
    }

    /// <summary>
    /// Rooms in the list but absent from rooms are not revealed.
    /// </summary>
    public void RevealCurrentRooms(List<RoomHandler> roomsToReveal) {
        foreach (RoomHandler room in rooms)
        {
            if (roomsToReveal.Contains(room))
                room.RevealRoom();
        }
    }
}
