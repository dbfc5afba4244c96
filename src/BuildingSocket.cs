using UnityEngine;

/// <summary>
/// A spot a dragged building piece snaps into. It holds one piece; the collider MouseDrag sets as
/// lastTriggeredObject is the piece TryConnect takes.
/// </summary>
public class BuildingSocket : MonoBehaviour
{
    [HideInInspector] public Collider lastTriggeredObject;

    private Collider _connectedObject;

    /// <summary>
    /// Snaps the piece to the socket and ends its dragging; false when the socket is taken.
    /// </summary>
    public bool TryConnect()
    {
        if (_connectedObject != null) return false;
        _connectedObject = lastTriggeredObject;
        _connectedObject.transform.position = transform.position;
        _connectedObject.transform.rotation = transform.rotation;
        var mouseDrag = _connectedObject.GetComponent<MouseDrag>();
        if (mouseDrag != null) mouseDrag.isControlled = false;
        return true;
    }
}
