/*
 * Checks the jobs by building the level, stepping frames and reading what was printed or stored.
 * The constructor sends Console output to a fresh log, clears the scene and the Instance
 * properties of AudioManager and FMODEvents, then rebuilds, so each test starts from Build's
 * objects. Static data outside the scene, such as NetworkServer.connections and the Input tables,
 * is not reset there; Build and StartHost overwrite connections 1 and 0, and the tests clear the
 * Input tables they fill.
 */
using System;
using System.Linq;
using Cinemachine;
using FMODUnity;
using Mirror;
using UnityEngine;
using Xunit;

public class JobTests { // one class, so the tests run one after another
    readonly System.IO.StringWriter log = new();
    AudioManager audio => AudioManager.Instance;

    public JobTests() {
        // A fresh log per test means EndsWith and Contains see only this test's output.
        Console.SetOut(log);
        Engine.scene.Clear();
        foreach (var type in new[] { typeof(AudioManager), typeof(FMODEvents) })
            type.GetProperty("Instance").SetValue(null, null);
        Level.Build();
    }

    static NetworkIdentity Player(bool local) => Level.Players().Single(p => p.isLocalPlayer == local);

    /// <summary>
    /// 0.2 s is 8 frames, past the 7 in which players are expected to appear.
    /// </summary>
    static NetworkIdentity Spawn() {
        Level.manager.StartHost();
        Level.Run(0.2f);
        return Player(true);
    }

    [Fact]
    public void UpdatePushesVolumesOntoBuses() {
        (audio.masterVolume, audio.ambienceVolume, audio.sfxVolume) = (0.7f, 0.4f, 0.1f);
        Level.Run(0.025f);
        var volumes = new[] { "bus:/", "bus:/Ambience", "bus:/SFX" }.Select(path => { RuntimeManager.GetBus(path).getVolume(out float v); return v; });
        Assert.Equal(new[] { 0.7f, 0.4f, 0.1f }, volumes);
    }

    [Fact]
    public void OneShotsPlayByReferenceAndByGuid() {
        audio.PlayOneShot(FMODEvents.Instance.itemPickUp, Vector3.up);
        audio.PlayOneShot(new FMOD.GUID { Data1 = 0xabc }, Vector3.up);
        Assert.EndsWith("itemPickUp at (0, 1, 0)\nFMOD: one-shot guid 00000abc at (0, 1, 0)\n", log.ToString());
    }

    [Fact]
    public void AmbienceStartsThenStopsOnlyOnce() {
        audio.InitializeAmbience(FMODEvents.Instance.dungeonAmbience);
        audio.DestroyAmbience();
        audio.DestroyAmbience();
        Assert.EndsWith("start event:/dungeonAmbience\nFMOD: stop event:/dungeonAmbience\n", log.ToString());
    }

    [Fact]
    public void SecondAudioManagerAndEventListGoAndTheFirstStayInstance() {
        Assert.Equal(("Audio", "event:/dungeonAmbience"), (audio.name, FMODEvents.Instance.dungeonAmbience.Path));
        Assert.DoesNotContain(Engine.scene, g => g.name.StartsWith("Second"));
        Assert.Contains("one audio manager in the scene\nError: Found more than one FMOD Events", log.ToString());
    }

    [Fact]
    public void HostHidesEveryRoomAndOnlyThenSpawnsEachPlayer() {
        Level.manager.StartHost();
        // Three frames in, every room is hidden and no player exists; four more bring the log line
        // and both players.
        Level.Run(0.075f);
        Assert.Equal(("", 0), (Level.Shown(), Level.Players().Length));
        Level.Run(0.1f);
        Assert.EndsWith("Dungeon Generated. Spawning players.\n", log.ToString());
        Assert.Equal(2, Level.Players().Length);
    }

    [Fact]
    public void CurrentRoomsAreExactlyTheOnesShown() {
        Spawn();
        Level.dungeon.RevealCurrentRooms(new() { Level.rooms[0], Level.rooms[2] });
        Assert.Equal("Hall, Armoury", Level.Shown());
        Level.dungeon.HideAllButCurrentRooms(new() { Level.rooms[2] });
        Assert.Equal("Armoury", Level.Shown());
    }

    [Fact]
    public void OnlyTheLocalPlayersCameraIsOn() {
        Assert.True(Spawn().GetComponent<CinemachineVirtualCamera>().enabled);
        Assert.False(Player(false).GetComponent<CinemachineVirtualCamera>().enabled);
    }

    [Fact]
    public void QAndETurnOnlyTheLocalRigAndItsOrientation() {
        var local = Spawn();
        foreach (var (key, seconds) in new[] { (KeyCode.Q, 0.5f), (KeyCode.E, 0.25f) }) {
            Input.held.Add(key);
            Level.Run(seconds);
            Input.held.Clear();
        }
        // 90 × 0.5 for Q minus 90 × 0.25 for E gives 22.5, checked to 3 decimals.
        Assert.Equal(22.5f, local.transform.eulerAngles.y, 3);
        Assert.Equal(22.5f, local.gameObject.components.OfType<Transform>().Last().eulerAngles.y, 3);
        Assert.Equal(0, Player(false).transform.eulerAngles.y);
    }

    [Theory]
    [InlineData(false, 9f)]
    [InlineData(true, 10f)]
    public void WheelZoomsOnlyAFramingTransposer(bool otherBody, float distance) {
        // A plain CinemachineComponentBase at index 1 comes ahead of the FramingTransposer, so a
        // lookup of the first CinemachineComponentBase finds it; the case expects the distance to
        // stay 10, while without it 0.2 × zoomSpeed 5 takes 10 to 9.
        if (otherBody) Level.manager.playerPrefab.components.Insert(1, new CinemachineComponentBase());
        var local = Spawn();
        Input.axes["Mouse ScrollWheel"] = 0.2f;
        Level.Run(0.025f);
        Input.axes.Clear();
        Assert.Equal(distance, local.GetComponent<CinemachineFramingTransposer>().m_CameraDistance, 3);
    }
}
