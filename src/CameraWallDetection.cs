/*
 * Each frame casts a ray from the main camera toward the assigned player, limited to the player's
 * distance and to the wallLayer mask, so only walls lying between camera and player can be hit.
 */
using System.Linq;
using UnityEngine;

public class CameraWallDetection : MonoBehaviour
{
    [Header("Wall Detection Settings")]
    [SerializeField] private Transform player;
    [SerializeField] private LayerMask wallLayer;

    private CameraMovement _cameraMovement;
    
    private void Awake() {
        _cameraMovement = GetComponent<CameraMovement>();
    }

    private void Update() {
        // With no player assigned, no ray is cast.
        if (!player) return;

        // Calculate direction to player from camera
        Vector3 directionToPlayer = player.position - Camera.main.transform.position;

        // The ray stops at the player.
        float distanceToPlayer = directionToPlayer.magnitude;

        Physics.Raycast(Camera.main.transform.position, directionToPlayer.normalized, out RaycastHit hit, distanceToPlayer, wallLayer);
    }
}
