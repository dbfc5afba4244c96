/*
 * Watches an enemy's health and runs its death once health reaches zero. The enemy is flagged dead
 * and disabled, its navigation, sensor and health bar are put out of play, and an optional quest
 * message is sent. The model is then hidden, and an explosion effect and a loot-filled corpse are
 * spawned from pools at the drone's position.
 */
using Game.Managers;
using Garmerel.Utils;
using Garmerel.Utils.Optimizations;
using PixelCrushers;
using UnityEngine;

public class BattleDroneDeathHandler : MonoBehaviour
{
    [SerializeField]
    private AudioSource _audioSource;

    [SerializeField] 
    private Enemy _enemy;

    private void Start()
    {
        _enemy.health.OnChanged += OnChanged_Health;
    }

    private void OnChanged_Health(float health)
    {
        // Values within 0.001 of zero count as zero, so float leftovers like 0.0004 trigger death,
        // as does any negative value.
        if (System.Math.Abs(health) < 0.001f || health < 0)
        {
            OnDeath();
        }
    }

    private void OnDeath()
    {
        // Unsubscribing first keeps further damage on the corpse from running this sequence again.
        _enemy.health.OnChanged -= OnChanged_Health;
        _enemy.isDead = true;
        _enemy.enabled = false;
        _enemy.navMeshAgent.enabled = false;
        _enemy.animationHandler.PlayDeath();
        _enemy.SetDeadIcon();
        // The health bar is moved far off screen rather than destroyed.
        _enemy.CanvasBar.HealthBar.backgroundTransform.anchoredPosition = new Vector2(9999f, 9999f);
        _enemy.sensorMeshRenderer.enabled = false;

        if (!string.IsNullOrEmpty(_enemy.OnDeathQuestMessage))
        {
            MessageSystem.SendMessage(this, _enemy.OnDeathQuestMessage, _enemy.OnDeathQuestParameter);
        }

        // The model is hidden before the explosion and corpse appear in its place.
        _enemy.model.gameObject.SetActive(false);
        ObjectPool.Spawn
        (
            GameManager.Instance.gameSettings.droneExplosionVfx.prefab,
            GameManager.Instance.lootContainersParent,
            transform.position // position
        );

        LootContainer lootContainer = ObjectPool.Spawn
        (
            GameManager.Instance.gameSettings.battleDroneCorpsePoolItem.prefab,
            GameManager.Instance.lootContainersParent,
            transform.position, //position
            GameManager.Instance.gameSettings.battleDroneCorpsePoolItem.prefab.transform.rotation
        ).GetComponent<LootContainer>();

        lootContainer.GenerateLoot();
    }
}
