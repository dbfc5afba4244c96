/*
 * Marks a trigger zone for manufacturing. A collider tagged tagMask entering sets the player's
 * interaction type to this zone's interactionType and shows the target marker 0.1 above the zone.
 * Leaving sets None and hides the marker.
 */
using Game.Managers;
using UnityEngine;

public class ManufactureZoneHandler : MonoBehaviour
{
	public EInteractionType interactionType;

	public string tagMask = "Player";

	private float _renderRadius = 1f;

	private void Awake()
	{
		Renderer zoneRenderer = GetComponent<Renderer>();
		if (zoneRenderer != null)
		{
			// Half-diagonal of the world bounds; without a Renderer the radius stays 1.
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
		GameManager.Instance.player.interactionType.Set(interactionType);
		Vector3 targetPos = new Vector3(0f, 0.1f, 0f);
		GameManager.Instance.player.targetRenderer.ShowRenderer(transform.position + targetPos, _renderRadius);
	}

	public void ResetInteractionType()
	{
		GameManager.Instance.player.interactionType.Set(EInteractionType.None);
		GameManager.Instance.player.targetRenderer.HideRenderer();
	}
}
