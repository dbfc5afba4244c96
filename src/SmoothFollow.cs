using UnityEngine;

/// <summary>
/// Camera that follows target from behind, distance back along its own heading and height above,
/// easing toward that spot each frame and looking at the target.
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
        transform.position = Vector3.Lerp(transform.position, GetFollowPosition(), damping * Time.deltaTime);
        transform.rotation = Quaternion.LookRotation(target.position - transform.position);
    }

    /// <summary>
    /// Moves straight to the follow spot, without easing.
    /// </summary>
    public void PassFrame()
    {
        transform.position = GetFollowPosition();
        transform.rotation = Quaternion.LookRotation(target.position - transform.position);
    }

    private Vector3 GetFollowPosition()
    {
        var back = Quaternion.Euler(0f, transform.eulerAngles.y, 0f) * Vector3.back;
        return target.position + back * distance + Vector3.up * height;
    }
}
