/*
 * Holds FMOD event references set in the inspector, grouped under ambience, player, enemy and item
 * sounds, and exposes them through a static Instance.
 */
using FMODUnity;
using UnityEngine;

public class FMODEvents : MonoBehaviour {
    [field: Header("Dungeon Ambience")]
    [field: SerializeField] public EventReference dungeonAmbience { get; private set; }

    [field: Header("Player SFX")]
    [field: SerializeField] public EventReference playerFootsteps { get; private set; }

    [field: Header("Enemy SFX")]
    [field: SerializeField] public EventReference enemyFootsteps { get; private set; }
    [field: SerializeField] public EventReference enemyNoiseHeard { get; private set; }
    [field: SerializeField] public EventReference enemyChaseStarted { get; private set; }

    [field: Header("Item SFX")]
    [field: SerializeField] public EventReference itemPickUp { get; private set; }
    [field: SerializeField] public EventReference weaponHit { get; private set; }
    [field: SerializeField] public EventReference crateBreak { get; private set; }
    [field: SerializeField] public EventReference itemImpact { get; private set; }

    public static FMODEvents Instance { get; private set; }

    private void Awake() {
        // The first instance to wake keeps the slot; any later one logs an error and destroys its
        // whole game object.
        if (Instance == null) {
            Instance = this;
        } else {
            Debug.LogError("Found more than one FMOD Events instance in the scene.");
            Destroy(gameObject);
        }
    }
}
