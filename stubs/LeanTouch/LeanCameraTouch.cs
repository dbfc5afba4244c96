// Plain stand-in for Lean Touch (Lean.Touch): the build camera's move and zoom components, which the game
// only switches on and off.
using UnityEngine;

namespace Lean.Touch
{
    public class LeanCameraMoveSmooth : MonoBehaviour
    {
    }

    public class LeanCameraZoom : MonoBehaviour
    {
    }
}
