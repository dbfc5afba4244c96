/*
 * Marks a trigger zone where the player can act on the LootContainer on the same object. A
 * collider tagged tagMask entering sets the player's interaction type and parameters and shows the
 * target marker. Leaving sets the type to None and hides the marker.
 */
using Game.Managers;
using UnityEngine;

public class CollectableZoneHandler : MonoBehaviour
{
	public EInteractionType interactionType;

	[HideInInspector]
	public LootContainer lootContainer;

	public string tagMask = "Player";

	private float _renderRadius = 1f;

	private void Awake()
	{
		lootContainer = GetComponent<LootContainer>();
		Renderer zoneRenderer = GetComponent<Renderer>();
		if (zoneRenderer != null)
		{
			// The radius is the half-diagonal of the world-space bounds, so a 2×2×2 cube gives
			// about 1.73. With no Renderer it stays 1.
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
		GameManager.Instance.player.interactionParams = new object[1] { lootContainer };
		Vector3 targetPos = new Vector3(0f, 0.1f, 0f);
		GameManager.Instance.player.targetRenderer.ShowRenderer(transform.position + targetPos, _renderRadius);
	}

	public void ResetInteractionType()
	{
		GameManager.Instance.player.interactionType.Set(EInteractionType.None);
		GameManager.Instance.player.targetRenderer.HideRenderer();
	}
}
