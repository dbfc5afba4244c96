/*
 * Marks the trigger zone around a MineableResource on the same object. A collider tagged tagMask
 * entering makes that resource the player's mining target, sets the mining type and shows the
 * marker 0.2 above the zone. Leaving resets the target through the player and hides the marker.
 */
using Game.Managers;
using UnityEngine;

public class MiningZoneHandler : MonoBehaviour
{

    public EMiningType miningType;

    private MineableResource _mineableResource;

    public string tagMask = "Player";

    private float _renderRadius = 1f;

    private void Awake()
    {
        _mineableResource = GetComponent<MineableResource>();
        Renderer zoneRenderer = GetComponent<Renderer>();
        if (zoneRenderer != null)
        {
            // Half-diagonal of the world bounds, e.g. about 1.73 for a 2×2×2 cube; the default of
            // 1 is kept without a Renderer.
            _renderRadius = zoneRenderer.bounds.extents.magnitude;
        }
    }

    public void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag(tagMask))
        {
            UpdateMiningType();
        }
    }

    public void OnTriggerExit(Collider other)
    {
        if (other.CompareTag(tagMask))
        {
            ResetMiningType();
        }
    }

    public void UpdateMiningType()
    {
        GameManager.Instance.player.mineableTarget = _mineableResource;
        GameManager.Instance.player.miningType.Set(miningType);
        Vector3 targetPos = new Vector3(0f, 0.2f, 0f);
        GameManager.Instance.player.targetRenderer.ShowRenderer(transform.position + targetPos, _renderRadius);
    }

    public void ResetMiningType()
    {
        GameManager.Instance.player.ResetMiningTarget();
        GameManager.Instance.player.targetRenderer.HideRenderer();
    }
}
