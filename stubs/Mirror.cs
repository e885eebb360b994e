// Stand-in for Mirror: one process is the host; server, command and RPC calls run in place.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Mirror;

public class ServerAttribute : Attribute { }
public class CommandAttribute : Attribute { }
public class ClientRpcAttribute : Attribute { }
public class NetworkIdentity : MonoBehaviour { public bool isLocalPlayer; }
public class NetworkBehaviour : MonoBehaviour { public bool isLocalPlayer => GetComponent<NetworkIdentity>().isLocalPlayer; }

public class NetworkConnectionToClient {
    public readonly int connectionId;
    public NetworkIdentity identity;
    public NetworkConnectionToClient(int networkConnectionId) => connectionId = networkConnectionId;
}

public static class NetworkServer {
    public static readonly Dictionary<int, NetworkConnectionToClient> connections = new();

    public static void AddPlayerForConnection(NetworkConnectionToClient conn, GameObject player) {
        conn.identity = player.GetComponent<NetworkIdentity>();
        conn.identity.isLocalPlayer = conn.connectionId == 0;
    }
}

public class NetworkManager : MonoBehaviour {
    public GameObject playerPrefab;
    public virtual void Awake() { }
    public virtual void OnServerSceneChanged(string sceneName) { }
    public virtual void OnServerAddPlayer(NetworkConnectionToClient conn) => NetworkServer.AddPlayerForConnection(conn, Instantiate(playerPrefab));

    /// <summary>
    /// Unlike Mirror, no transport or scene load happens: connection 0 is registered and both hooks
    /// run at once, in this order.
    /// </summary>
    public void StartHost() {
        NetworkServer.connections[0] = new NetworkConnectionToClient(0);
        OnServerSceneChanged("");
        foreach (var conn in NetworkServer.connections.Values) OnServerAddPlayer(conn);
    }
}
