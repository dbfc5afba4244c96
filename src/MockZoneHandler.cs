/*
 * Marks a zone whose triggers only show the marker in green and hide it. UpdateInteractionType
 * sets the player's interaction type and stores an action that sends questMessage with
 * questParameter when run. ResetInteractionType sets the type back to None.
 */
using Game.Managers;
using PixelCrushers;
using UnityEngine;

public class MockZoneHandler : MonoBehaviour
{
	public EInteractionType interactionType;

	public string questMessage;

	public string questParameter;

	public string tagMask = "Player";

	private float _renderRadius = 1f;

	private void Awake()
	{
		BoxCollider boxCollider = GetComponent<BoxCollider>();
		if (boxCollider != null)
		{
			// Uses the full local size of the BoxCollider, neither halved nor scaled, so a 1×1×1
			// box gives about 1.73.
			_renderRadius = boxCollider.size.magnitude;
		}
	}

	public void UpdateInteractionType()
	{
		GameUIManager.Instance.ShowInteractionMessage("INTERACT", transform.position, Vector3.zero, 2f, 0.5f);
		GameManager.Instance.player.interactionType.Set(interactionType);
		GameManager.Instance.player.interactionAction = () =>
		{
			MessageSystem.SendMessage(this, questMessage, questParameter, new object[0]);
		};
	}

	public void ResetInteractionType()
	{
		GameManager.Instance.player.interactionType.Set(EInteractionType.None);
	}

	public void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag(tagMask))
		{
			GameManager.Instance.player.targetRenderer.ShowRenderer(transform.position, _renderRadius);
			GameManager.Instance.player.targetRenderer.SetColor(Color.green);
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
