// Plain stand-in for Easy Build System's builder: holds the selected part and mode, and places copies
// of the part on the free socket nearest the build camera's centre of view.
using EasyBuildSystem.Scripts.Buildings.Enums.Builder;
using EasyBuildSystem.Scripts.Buildings.Internal.Part;
using EasyBuildSystem.Scripts.Buildings.Internal.Socket;
using UnityEngine;

namespace EasyBuildSystem.Scripts.Buildings.Internal.Builder
{
    public class BaseBuilder : MonoBehaviour
    {
        // How far a socket may lie from the camera's centre line to be in reach.
        public float reach = 3f;
        public Transform buildingParent;
        public BuildMode CurrentMode;
        public BasePart SelectedPrefab;

        public bool AllowPlacement
        {
            get { return CurrentMode == BuildMode.BUILD && SelectedPrefab != null && FindSocket() != null; }
        }

        public void SelectPrefab(BasePart part)
        {
            SelectedPrefab = part;
        }

        // Leaving build mode drops the selected part unless keepSelection is set.
        public void ChangeMode(BuildMode mode, bool keepSelection = false)
        {
            CurrentMode = mode;
            if (mode == BuildMode.None && !keepSelection)
            {
                SelectedPrefab = null;
            }
        }

        public void PlacePrefab()
        {
            var socket = FindSocket();
            var part = Instantiate(SelectedPrefab, socket.transform.position, socket.transform.rotation, buildingParent);
            part.Placed = true;
            if (Events.Events.OnPlacedPart != null)
            {
                Events.Events.OnPlacedPart(part, socket);
            }
        }

        private BaseSocket FindSocket()
        {
            var cam = Camera.main.transform;
            BaseSocket best = null;
            var bestDistance = reach;
            foreach (var socket in FindObjectsOfType<BaseSocket>())
            {
                var offset = socket.transform.position - cam.position;
                var along = Vector3.Dot(offset, cam.forward);
                var distance = (offset - cam.forward * along).magnitude;
                if (along > 0f && distance <= bestDistance && socket.IsFree)
                {
                    best = socket;
                    bestDistance = distance;
                }
            }
            return best;
        }
    }

    public class BaseBuilderExample : BaseBuilder
    {
    }
}
