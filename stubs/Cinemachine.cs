// Stand-in for Cinemachine: a virtual camera and its Body stage component, with no camera work.
using UnityEngine;

namespace Cinemachine;

public static class CinemachineCore { public enum Stage { Body } }
public class CinemachineComponentBase : MonoBehaviour { }
public class CinemachineFramingTransposer : CinemachineComponentBase { public float m_CameraDistance; }

public class CinemachineVirtualCamera : MonoBehaviour {
    public CinemachineComponentBase GetCinemachineComponent(CinemachineCore.Stage stage) => GetComponent<CinemachineComponentBase>();
}
