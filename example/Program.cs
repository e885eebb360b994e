// The engine's part: builds the level, starts the host, runs frames and plays each job.
using System;
using System.Linq;
using Cinemachine;
using FMODUnity;
using Mirror;
using UnityEngine;

// Build creates every object at once, and each AddComponent calls Awake on the spot, so the second
// audio pair meets the first during this call; the printed list shows which objects stayed in the
// scene.
Level.Build();
Console.WriteLine(string.Join(", ", Engine.scene.Select(g => g.name)));
// StartHost registers connection 0 beside connection 1 from Build, calls OnServerSceneChanged
// (handed to the DungeonHandler), then OnServerAddPlayer for each connection, which
// CustomNetworkManager leaves empty, so no player exists yet.
Level.manager.StartHost();
Level.Print("Host started");
// 0.2 s is 8 frames of 0.025 s; the tests expect both players spawned within 7 frames.
Level.Run(0.2f);
Level.Print("0.2 s on");
// Range slices give new arrays: the Hall alone, then the Hall and the Crypt; Reveal before Hide
// with the same list leaves just these rooms shown.
foreach (var current in new[] { Level.rooms[..1], Level.rooms[..2] }) {
    Level.dungeon.RevealCurrentRooms(current.ToList());
    Level.dungeon.HideAllButCurrentRooms(current.ToList());
    Level.Print($"In {current.Length} room(s)");
}

var audio = AudioManager.Instance;
var here = Level.Players().First().transform.position;
audio.InitializeAmbience(FMODEvents.Instance.dungeonAmbience);
audio.PlayOneShot(FMODEvents.Instance.itemPickUp, here);
audio.PlayOneShot(new FMOD.GUID { Data1 = 0x1f2e3d4c }, here);
(audio.masterVolume, audio.ambienceVolume, audio.sfxVolume) = (0.8f, 0.5f, 0.25f);
// One frame for Update to run; the volume test expects the buses to hold the new values after it.
Level.Run(0.025f);
foreach (var path in new[] { "bus:/", "bus:/Ambience", "bus:/SFX" }) {
    // GetBus makes a bus at volume 1 for a path never asked for, so an unset bus reads 1.
    RuntimeManager.GetBus(path).getVolume(out float volume);
    Console.WriteLine($"{path} volume {volume}");
}

// Q for 20 frames, then E for 10; with rotationSpeed 90 the tests expect a net yaw of 90 × 0.5 −
// 90 × 0.25 = 22.5. Clearing after each run keeps the keys from overlapping.
foreach (var (key, seconds) in new[] { (KeyCode.Q, 0.5f), (KeyCode.E, 0.25f) }) {
    Input.held.Add(key);
    Level.Run(seconds);
    Input.held.Clear();
    Level.Print($"{key} held {seconds} s");
}
// Each value gets one frame; with zoomSpeed 5 the tests expect 0.2 to take the distance from 10 to
// 9.
foreach (var wheel in new[] { 0.2f, -0.6f }) {
    Input.axes["Mouse ScrollWheel"] = wheel;
    Level.Run(0.025f);
    Level.Print($"Wheel {wheel}");
}
audio.DestroyAmbience();
// The tests expect this second call to print no further stop line.
audio.DestroyAmbience();

public static class Level {
    public static RoomHandler[] rooms;
    public static DungeonHandler dungeon;
    public static CustomNetworkManager manager;

    public static void Build() {
        var audio = new GameObject("Audio");
        audio.AddComponent<AudioManager>();
        var events = audio.AddComponent<FMODEvents>();
        foreach (var name in new[] { "dungeonAmbience", "itemPickUp", "weaponHit" })
            Engine.Set(events, (name, new EventReference { Path = "event:/" + name }));
        // These come after the first pair; the tests expect them gone and the first pair kept as
        // Instance.
        new GameObject("Second Audio").AddComponent<AudioManager>();
        new GameObject("Second Events").AddComponent<FMODEvents>();
        new GameObject("Main Camera").AddComponent<Camera>();
        rooms = new[] { "Hall", "Crypt", "Armoury" }.Select(name => new GameObject(name).AddComponent<RoomHandler>()).ToArray();
        dungeon = new GameObject("Dungeon").AddComponent<DungeonHandler>();

        var player = new GameObject("Player");
        // An inactive prefab is skipped by frames; copies from Instantiate start active.
        player.SetActive(false);
        player.AddComponent<NetworkIdentity>();
        player.AddComponent<CinemachineVirtualCamera>().enabled = false;
        player.AddComponent<CinemachineFramingTransposer>().m_CameraDistance = 10;
        // With no hierarchy, a second Transform stands in for the player's Orientation child.
        Engine.Set(player.AddComponent<CameraMovement>(), ("playerOrientation", player.AddComponent<Transform>()),
            ("canRotate", true), ("canZoom", true), ("rotationSpeed", 90f), ("zoomSpeed", 5f));
        // Instantiate repoints this reference from the prefab's Transform to the copy's.
        Engine.Set(player.AddComponent<CameraWallDetection>(), ("player", player.transform));
        manager = new GameObject("Network Manager").AddComponent<CustomNetworkManager>();
        manager.playerPrefab = player;
        // A remote client, beside the host's own.
        NetworkServer.connections[1] = new NetworkConnectionToClient(1);
    }

    public static void Run(float seconds) {
        // Rounding keeps a quotient just under a whole number, such as 2.9999, from losing a
        // frame.
        for (int i = 0; i < MathF.Round(seconds / 0.025f); i++) Engine.Frame(0.025f);
    }

    /// <summary>
    /// Connections with no identity yet drop out through Object's bool conversion.
    /// </summary>
    public static NetworkIdentity[] Players() => NetworkServer.connections.Values.Select(c => c.identity).Where(p => p).ToArray();
    public static string Shown() => string.Join(", ", rooms.Where(r => r.gameObject.activeSelf).Select(r => r.name));

    public static void Print(string when) {
        Console.WriteLine($"{when}: [{Shown()}] shown, {Players().Length} players");
        foreach (var p in Players())
            Console.WriteLine($"  local {p.isLocalPlayer}: camera {p.GetComponent<CinemachineVirtualCamera>().enabled}, yaw {p.transform.eulerAngles.y}, " +
                $"orientation {p.gameObject.components.OfType<Transform>().Last().eulerAngles.y}, distance {p.GetComponent<CinemachineFramingTransposer>().m_CameraDistance}");
    }
}
