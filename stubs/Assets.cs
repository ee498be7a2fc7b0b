// Plain stand-ins for the outside assets the game uses (not their code): the car controller kit,
// the standard camera, input and aeroplane assets, two mini maps, a waypoint mover, and the
// tweening and purchasing namespaces. Each keeps only the state its callers set or read.
using UnityEngine;

public class RCC_Settings
{
    public enum BehaviorType { Simulator, SemiArcade }

    static RCC_Settings made;
    public static RCC_Settings instance => made ?? (made = new RCC_Settings());
    public BehaviorType behaviorType;
}

public class RCC_CarControllerV3 : MonoBehaviour
{
    public float brakeInput;
    public bool canControl = true;
    public GameObject mapCamera, mapSprite, levelCompleteCamera;
}

public class RCC_Camera : MonoBehaviour
{
    public GameObject playerCar;
    public float distance, height;
    public void SetPlayerCar(GameObject player) => playerCar = player;
}

public class bl_MiniMap : MonoBehaviour { }

public class MapCanvasController : MonoBehaviour
{
    public Transform playerTransform;
}

public class MapMarker : MonoBehaviour
{
    public bool isActive = true;
}

namespace UnityStandardAssets.Cameras
{
    public class AutoCam : MonoBehaviour
    {
        public Transform target;
        public void SetTarget(Transform newTransform) => target = newTransform;
    }
}

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        public static void UnRegisterVirtualAxis(string name) => Debug.Log("Virtual axis dropped: " + name);
    }
}

namespace UnityStandardAssets.Vehicles.Aeroplane
{
    public class AeroplaneController : MonoBehaviour
    {
        public float m_MaxEnginePower = 40, m_AerodynamicEffect = 0.02f, m_Lift = 0.002f;
        public void setMaxEnginePower(float power) => m_MaxEnginePower = power;
    }

    public class AeroplaneUserControl4Axis : MonoBehaviour { }
    public class AeroplaneAiControl : MonoBehaviour { }
    public class AeroplanePropellerAnimator : MonoBehaviour { }
}

namespace UnityStandardAssets.ImageEffects
{
    public class GlobalFog : MonoBehaviour { }
}

namespace UnityStandardAssets.Vehicles.Car { }

namespace SWS
{
    public class splineMove : MonoBehaviour
    {
        public float speed;
        public void ChangeSpeed(float value) => speed = value;
    }
}

namespace DG.Tweening { }
namespace UnityEngine.Purchasing { }
