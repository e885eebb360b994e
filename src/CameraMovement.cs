/*
 * Drives the local player's camera: on the owning client it enables the child Cinemachine virtual
 * camera, then each frame turns the rig with Q/E and zooms with the mouse wheel when the matching
 * flags are set. Turning the rig also turns playerOrientation so the player faces where the camera
 * looks.
 */
using Cinemachine;
using Mirror;
using UnityEngine;

public class CameraMovement : NetworkBehaviour {
    [SerializeField] private Transform playerOrientation;

    [Header("Camera Settings")]
    [SerializeField] private bool canRotate;
    [SerializeField] private bool canZoom;
    [SerializeField] private float zoomSpeed;
    [SerializeField] private float rotationSpeed;

    private CinemachineVirtualCamera _virtualCamera;
    private CinemachineComponentBase _componentBase;

    private void Awake() {
        _virtualCamera = GetComponentInChildren<CinemachineVirtualCamera>();
        // Zoom works only when this Body stage component is a CinemachineFramingTransposer; for
        // any other type, zooming does nothing.
        _componentBase = _virtualCamera.GetCinemachineComponent(CinemachineCore.Stage.Body);
    }

    private void Start() {
        if (!isLocalPlayer)
            return;

        if (_virtualCamera != null) _virtualCamera.enabled = true;
    }

    /// <summary>
    /// Input is read only on the local player's copy, whenever the flags allow it.
    /// </summary>
    private void Update() {
        if (!isLocalPlayer)
            return;

        if (canZoom) HandleCameraZoom();
        if (canRotate) HandleCameraRotation();
    }


    private void HandleCameraRotation() {
        // Q wins when both keys are held.
        if (Input.GetKey(KeyCode.Q))
            RotateCamera(Vector3.up);
        else if (Input.GetKey(KeyCode.E))
            RotateCamera(Vector3.down);
    }

    private void RotateCamera(Vector3 direction) {
        transform.Rotate(direction * rotationSpeed * Time.deltaTime);
        // Copies the camera's horizontal facing but keeps the orientation's own y, e.g. camera
        // forward (0.7, 0.1, 0.7) with orientation y 0 gives (0.7, 0, 0.7).
        playerOrientation.forward = new Vector3(transform.forward.x, playerOrientation.forward.y, transform.forward.z);
    }

    private void HandleCameraZoom() { //Zoom in and out with mouse wheel scrolling.
        if (_componentBase is CinemachineFramingTransposer transposer)
            transposer.m_CameraDistance += Input.GetAxis("Mouse ScrollWheel") * -zoomSpeed;
    }
}
