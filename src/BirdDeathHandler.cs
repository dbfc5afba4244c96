/*
 * Runs a bird's death once its health falls to zero or below. The enemy is flagged dead and
 * disabled, its navigation, sensor and health bar are taken out of play, and an optional quest
 * message goes out. A pooled corpse with generated loot then appears where the bird was; no
 * explosion is spawned and the model stays active.
 */
using Game.Managers;
using Garmerel.Utils;
using Garmerel.Utils.Optimizations;
using PixelCrushers;
using UnityEngine;

public class BirdDeathHandler : MonoBehaviour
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
        // Near-zero results such as 0.0005 count as dead, along with any negative health.
        if (System.Math.Abs(health) < 0.001f || health < 0)
        {
            OnDeath();
        }
    }

    private void OnDeath()
    {
        // Dropping the subscription first stops later damage from repeating the death.
        _enemy.health.OnChanged -= OnChanged_Health;
        _enemy.isDead = true;
        _enemy.enabled = false;
        _enemy.navMeshAgent.enabled = false;
        _enemy.animationHandler.PlayDeath();
        _enemy.SetDeadIcon();
        _enemy.CanvasBar.HealthBar.backgroundTransform.anchoredPosition = new Vector2(9999f, 9999f);
        _enemy.sensorMeshRenderer.enabled = false;

        if (!string.IsNullOrEmpty(_enemy.OnDeathQuestMessage))
        {
            MessageSystem.SendMessage(this, _enemy.OnDeathQuestMessage, _enemy.OnDeathQuestParameter);
        }


        LootContainer lootContainer = ObjectPool.Spawn
        (
            GameManager.Instance.gameSettings.birdCorpsePoolItem.prefab,
            GameManager.Instance.lootContainersParent,
            transform.position //position
        ).GetComponent<LootContainer>();
        
        lootContainer.GenerateLoot();
    }
}
