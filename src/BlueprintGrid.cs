using UnityEngine;

/// <summary>
/// The base building area: BuildPopup shows it and points the camera at camFocusPoint from
/// camHeight.
/// </summary>
public class BlueprintGrid : MonoBehaviour
{
    public Transform camFocusPoint;
    public float camHeight = 9.5f;
}
