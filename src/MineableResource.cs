/*
 * A resource object worn down by tool hits. Each TakeToolHit first applies damage, then rolls one
 * entry of _lootItems by spawnProbability. It asks that Loot for a count scaled by the tool
 * efficiency and puts that many new copies into the inventory with a floating message. When health
 * runs out, the object is deactivated, and a coroutine on GameManager clears the player's mining
 * state and destroys it at the end of the frame.
 */
using Game.Managers;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MineableResource : MonoBehaviour, IMineable, IDamageable
{
    [SerializeField]
    private float _startHealth;

    public Vector3 interactionMessageOffset;

    [Header("Loot")]
    [SerializeField]
    private Loot[] _lootItems;

    private float _currentHealth;

    private void Awake()
    {
        _currentHealth = _startHealth;
    }

    public void TakeToolHit(float damage, float efficiency)
    {
        Debug.LogFormat("Take tool hit damage:{0} efficiency:{1} to object {2} health {3}", new object[]
        {
            damage,
            efficiency,
            gameObject.name,
            _currentHealth
        });

        // Damage comes before the loot roll, so the hit that empties health still yields loot.
        TakeDamage(damage);

        if (_lootItems.Length <= 0)
        {
            return;
        }
        int lootIndex = Probability.CalculateRandomChoice(GetLootProbabilities());
        Loot loot = _lootItems[lootIndex];
        int spawnAmount = loot.CalculateSpawnAmount(efficiency);
        Debug.Log(string.Format("Generated loot [{0}] amount [{1}]", loot.uniqueName, spawnAmount));
        if (spawnAmount == 0)
        {
            GameUIManager.Instance.ShowInteractionMessage("Fail", transform.position, interactionMessageOffset, 0.7f, 0.5f);
            return;
        }
        for (int i = 0; i < spawnAmount; i++)
        {
            GameUIManager.Instance.UiInventory.PickupItem(Instantiate(loot.inventoryItem.gameObject), true);
        }
        GameUIManager.Instance.ShowInteractionMessage(string.Format("+{0} {1}", spawnAmount, loot.uniqueName), transform.position, interactionMessageOffset, 0.7f, 0.5f);
    }

    public void TakeDamage(float damage)
    {
        _currentHealth -= damage;
        // Health at 0 or below ends the resource. For example, a start of 10 with damage 4 leaves
        // 6, then 2, then −2, ending on the third hit.
        if (_currentHealth < Mathf.Epsilon)
        {
            Debug.Log("Destroy mineable resource");
            gameObject.SetActive(false);
            // Started on GameManager because coroutines cannot run on the now inactive object.
            GameManager.Instance.StartCoroutine(OnMiningEnd());
        }
    }

    private IEnumerator OnMiningEnd()
    {
        yield return new WaitForEndOfFrame();
        GameManager.Instance.player.miningType.Set(EMiningType.None);
        GameManager.Instance.player.targetRenderer.HideRenderer();
        Destroy(gameObject);
        yield break;
    }

    private List<float> GetLootProbabilities()
    {
        List<float> list = new List<float>();
        for (int i = 0; i < _lootItems.Length; i++)
        {
            list.Add(_lootItems[i].spawnProbability);
        }
        return list;
    }
}
