using FMOD.Studio;
using FMODUnity;
using UnityEngine;

/// <summary>
/// Singleton that owns the FMOD bus handles and the single looping ambience instance, and survives
/// scene loads.
/// </summary>
public class AudioManager : MonoBehaviour
{
    //there will only ever be one instance of this class
    public static AudioManager Instance { get; private set; }
    //keeps a reference of all buses, at runtime
    Bus masterBus;
    Bus ambienceBus;
    Bus sfxBus;


    [Header("Volume")]
    [Range(0, 1)]
    public float masterVolume = 1;
    [Range(0, 1)]
    public float ambienceVolume = 1;
    [Range(0, 1)]
    public float sfxVolume = 1;

    private EventInstance _ambienceEventInstance;

    private void Awake() {
        // if there is more than one of this class, get rid of it, and log an error

        if (Instance != null) {
            // The duplicate removes its whole GameObject, so nothing else should share that object
            // with it.
            Destroy(gameObject);
            Debug.LogError("Found more than one audio manager in the scene");
            return;
        }
        //set the instance to this class
        Instance = this;

        //this object will not be destroyed when loading a new scene - optional
        DontDestroyOnLoad(this.gameObject);
        //get the busses based on the path of the fmod bus
        masterBus = RuntimeManager.GetBus("bus:/");
        // Bus paths must match the FMOD project; "bus:/" is the master bus.
        ambienceBus = RuntimeManager.GetBus("bus:/Ambience");
        sfxBus = RuntimeManager.GetBus("bus:/SFX");
    }

    /// <summary>
    /// Volumes are pushed every frame, so edits to the public fields take effect immediately, and
    /// any volume set on these buses elsewhere is overwritten.
    /// </summary>
    private void Update() {
        //update the value of the bus volumes based on the volume sliders
        masterBus.setVolume(masterVolume);
        ambienceBus.setVolume(ambienceVolume);
        sfxBus.setVolume(sfxVolume);
    }

    public void PlayOneShot(EventReference sound, Vector3 worldPos) {
        RuntimeManager.PlayOneShot(sound, worldPos);
    }

    public void PlayOneShot(FMOD.GUID eventGuid, Vector3 worldPos) {
        RuntimeManager.PlayOneShot(eventGuid, worldPos);
    }

    public EventInstance CreateEventInstance(EventReference eventReference) {
        return RuntimeManager.CreateInstance(eventReference);
    }

    /// <summary>
    /// Calling this twice replaces the stored handle without stopping the first instance, so call
    /// DestroyAmbience first.
    /// </summary>
    public void InitializeAmbience(EventReference ambienceEventReference) {
        _ambienceEventInstance = CreateEventInstance(ambienceEventReference);
        _ambienceEventInstance.start();
    }

    public void DestroyAmbience() {
        // Safe to call when no ambience was started; the handle is cleared so a second call does
        // nothing.
        if (_ambienceEventInstance.isValid()) {
            _ambienceEventInstance.stop(STOP_MODE.IMMEDIATE);
            _ambienceEventInstance.release();
            _ambienceEventInstance.clearHandle();
        }
    }

}
