using UnityEngine;

/// <summary>
/// A spot a dialogue bubble can show over: ApplyBubble messages name it by uniqueID, and the bubble
/// sits at offset above it.
/// </summary>
public class BubbleListener : MonoBehaviour
{
    public string uniqueID;
    public Vector3 offset;
}
