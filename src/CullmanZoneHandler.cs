/*
 * Marks a trigger zone for building. When a collider tagged tagMask enters, the player's
 * interaction type is set to Build and the target marker appears 0.1 above the zone. When it
 * leaves, the type returns to None and the marker is hidden.
 */
using Game.Managers;
using UnityEngine;

public class CullmanZoneHandler : MonoBehaviour
{
    public string tagMask = "Player";

    private float _renderRadius = 1f;

    private void Awake()
    {
        Renderer zoneRenderer = GetComponent<Renderer>();
        if (zoneRenderer != null)
        {
            // Half-diagonal of the world bounds; stays 1 when there is no Renderer.
            _renderRadius = zoneRenderer.bounds.extents.magnitude;
        }
    }

    public void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag(tagMask))
        {
            UpdateInteractionType();
        }
    }

    public void OnTriggerExit(Collider other)
    {
        if (other.CompareTag(tagMask))
        {
            ResetInteractionType();
        }
    }

    public void UpdateInteractionType()
    {
        GameManager.Instance.player.interactionType.Set(EInteractionType.Build);
        Vector3 targetPos = new Vector3(0f, 0.1f, 0f);
        GameManager.Instance.player.targetRenderer.ShowRenderer(transform.position + targetPos, _renderRadius);
    }

    public void ResetInteractionType()
    {
        GameManager.Instance.player.interactionType.Set(EInteractionType.None);
        GameManager.Instance.player.targetRenderer.HideRenderer();
    }
}
