// Plain stand-in for Easy Build System's socket: a spot a part snaps to; free while no placed part stands on it.
using EasyBuildSystem.Scripts.Buildings.Internal.Part;
using UnityEngine;

namespace EasyBuildSystem.Scripts.Buildings.Internal.Socket
{
    public class BaseSocket : MonoBehaviour
    {
        public bool IsFree
        {
            get
            {
                foreach (var part in FindObjectsOfType<BasePart>())
                {
                    if (part.Placed && (part.transform.position - transform.position).sqrMagnitude < 0.0001f)
                    {
                        return false;
                    }
                }
                return true;
            }
        }
    }
}
