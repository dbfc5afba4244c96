/*
 * Ends a drone's life when its health reaches zero. The handler marks and disables the enemy,
 * hides its navigation, sensor, health bar and model, and sends the quest message if one is set.
 * It then spawns a pooled explosion and a cargo-drone corpse whose loot is generated immediately.
 */
using Game.Managers;
using Garmerel.Utils;
using Garmerel.Utils.Optimizations;
using PixelCrushers;
using UnityEngine;

public class CargoDroneDeathHandler : MonoBehaviour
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
        // A 0.001 tolerance catches float results that land just above zero; any negative value
        // also counts.
        if (System.Math.Abs(health) < 0.001f || health < 0)
        {
            OnDeath();
        }
    }

    private void OnDeath()
    {
        // Removing the handler first means damage after death cannot trigger the sequence twice.
        _enemy.health.OnChanged -= OnChanged_Health;
        _enemy.isDead = true;
        _enemy.enabled = false;
        _enemy.navMeshAgent.enabled = false;
        _enemy.animationHandler.PlayDeath();
        _enemy.SetDeadIcon();
        // The bar is parked far off screen instead of being destroyed.
        _enemy.CanvasBar.HealthBar.backgroundTransform.anchoredPosition = new Vector2(9999f, 9999f);
        _enemy.sensorMeshRenderer.enabled = false;

        if (!string.IsNullOrEmpty(_enemy.OnDeathQuestMessage))
        {
            MessageSystem.SendMessage(this, _enemy.OnDeathQuestMessage, _enemy.OnDeathQuestParameter);
        }

        _enemy.model.gameObject.SetActive(false);
        ObjectPool.Spawn
        (
            GameManager.Instance.gameSettings.droneExplosionVfx.prefab,
            GameManager.Instance.lootContainersParent,
            transform.position // position
        );

        // The corpse keeps its prefab's own rotation rather than the drone's.
        LootContainer lootContainer = ObjectPool.Spawn
        (
            GameManager.Instance.gameSettings.cargoDroneCorpsePoolItem.prefab,
            GameManager.Instance.lootContainersParent,
            transform.position, //position
            GameManager.Instance.gameSettings.cargoDroneCorpsePoolItem.prefab.transform.rotation
        ).GetComponent<LootContainer>();

        lootContainer.GenerateLoot();
    }
}
