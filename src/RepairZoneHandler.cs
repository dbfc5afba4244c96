/*
 * Marks a repair zone that, for a collider tagged tagMask, shows the target marker with a
 * coming-soon message on entry and hides the marker on exit. It never changes the player's
 * interaction type.
 */
using Game.Managers;
using UnityEngine;

public class RepairZoneHandler : MonoBehaviour
{
    public string tagMask = "Player";

    private float _renderRadius = 1f;

    private void Awake()
    {
        Renderer zoneRenderer = GetComponent<Renderer>();
        if (zoneRenderer != null)
        {
            // Half-diagonal of the world bounds, or 1 without a Renderer.
            _renderRadius = zoneRenderer.bounds.extents.magnitude;
        }
    }

    public void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag(tagMask))
        {
            GameManager.Instance.player.targetRenderer.ShowRenderer(transform.position, _renderRadius);
            GameUIManager.Instance.ShowInteractionMessage("Repair function coming soon", transform.position, Vector3.zero, 0.7f, 0.5f);
        }
    }

    public void OnTriggerExit(Collider other)
    {
        if (other.CompareTag(tagMask))
        {
            GameManager.Instance.player.targetRenderer.HideRenderer();
        }
    }
}
