using UnityEngine;

/// <summary>
/// Camera that follows target from behind, distance back along its own heading and height above,
/// easing toward that spot each frame; it keeps its heading and looks the way that spot sees the
/// target.
/// </summary>
public class SmoothFollow : MonoBehaviour
{
    public Transform target;
    public float distance = 10f;
    public float height = 5f;
    public float damping = 3f;

    private void LateUpdate()
    {
        if (target == null) return;
        var offset = GetFollowOffset();
        transform.position = Vector3.Lerp(transform.position, target.position + offset, damping * Time.deltaTime);
        transform.rotation = Quaternion.LookRotation(-offset);
    }

    /// <summary>
    /// Moves straight to the follow spot, without easing.
    /// </summary>
    public void PassFrame()
    {
        var offset = GetFollowOffset();
        transform.position = target.position + offset;
        transform.rotation = Quaternion.LookRotation(-offset);
    }

    private Vector3 GetFollowOffset()
    {
        var back = Quaternion.Euler(0f, transform.eulerAngles.y, 0f) * Vector3.back;
        return back * distance + Vector3.up * height;
    }
}
