// Plain stand-in for Easy Build System's building part: Id names its prefab for BuildStorage.
using UnityEngine;

namespace EasyBuildSystem.Scripts.Buildings.Internal.Part
{
    public class BasePart : MonoBehaviour
    {
        public int Id;
        // Set on the copies the builder or the storage places in the world.
        public bool Placed;
    }
}
