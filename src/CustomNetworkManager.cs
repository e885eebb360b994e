using System.Linq;
using Mirror;
using UnityEngine;

/// <summary>
/// Starts the dungeon's setup when the server scene has loaded, and holds players back until it is done.
/// </summary>
public class CustomNetworkManager : NetworkManager {
    public static CustomNetworkManager Instance { get; private set; }

    public override void Awake() {
        base.Awake();
        Instance = this;
    }

    public override void OnServerSceneChanged(string sceneName) {
        FindObjectsByType<DungeonHandler>(FindObjectsSortMode.None).FirstOrDefault()?.OnServerSceneLoaded();
    }

    // SpawnAllPlayers adds the players once the dungeon is generated.
    public override void OnServerAddPlayer(NetworkConnectionToClient conn) { }

    public void SpawnAllPlayers() {
        foreach (NetworkConnectionToClient conn in NetworkServer.connections.Values)
            if (conn.identity == null) base.OnServerAddPlayer(conn);
    }
}
