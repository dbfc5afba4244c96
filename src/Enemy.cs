/*
 * Base for GOAP-driven enemies. Awake builds a notifying health value from stats before the
 * subclass sets up its AI, and Update feeds the nav agent's speed to the animator. OnPoolSpawn
 * takes a health bar from the object pool, parents it to the stats canvas, gives its rect to the
 * visibility controller and subscribes the bar to health changes. OnPoolRecycle removes that
 * subscription and returns the bar, so it needs a prior spawn. The movement helpers do nothing, or
 * report false, while the NavMeshAgent is disabled.
 */
using System;
using AI.Goap;
using Garmerel.Utils;
using Garmerel.Utils.Optimizations;
using UnityEngine;
using UnityEngine.AI;
using Game.Managers;

/// <summary>
/// Base for AI enemies. The health bar is bound on pool spawn, and unbound and returned to the pool
/// on recycle.
/// </summary>
public abstract class Enemy : GoapAgent
{
    public bool isDead;
    public NavMeshAgent navMeshAgent;
    public EnemyAnimationHandler animationHandler;
    public GameObject model;
    
    [Header("Sensor")]
    public MeshRenderer sensorMeshRenderer;
    public PawnStats stats;
    
    

    [Header("UI")] [SerializeField] private Transform _healthUiPoint;
    [SerializeField] private EnemyVisibilityController _visibilityController;
    [SerializeField] private SpriteRenderer _minimapIcon;
    
    private Sprite _aliveIcon;
    private Sprite _deadIcon;

    [Header("QuestSystem")] public string OnDeathQuestMessage;
    public string OnDeathQuestParameter;
    
    public NotifiableValue<float> health;

    private UIEnemyCanvasBar _canvasBar;

    public UIEnemyCanvasBar CanvasBar { get => _canvasBar; }

    public override void Awake()
    {
        base.Awake();

        // stats must be assigned before Awake, since startingHealth seeds this value and is later
        // passed to the bar's Initialize.
        health = new NotifiableValue<float>(stats.startingHealth);
        sensorMeshRenderer.material.SetColor("_Color", Color.red);

        InitializeAi();
    }

    private void Update()
    {
        animationHandler.Animator.SetFloat("horizontalVelocity", navMeshAgent.velocity.magnitude);
    }

    public void OnPoolSpawn()
    {
        var healthBarGameObject =
            ObjectPool.Spawn(GameManager.Instance.gameSettings.enemyHealthbar.prefab, Vector3.zero, Quaternion.identity, true);
        healthBarGameObject.transform.SetParent(GameUIManager.Instance.statsCanvasRect.transform, false);

        _canvasBar = healthBarGameObject.GetComponent<UIEnemyCanvasBar>();
        
        var rect = _canvasBar.HealthBar.backgroundTransform;
        // The bar starts at the same parked position the visibility controller uses while hidden,
        // until OnBecameVisible moves it.
        rect.anchoredPosition = new Vector2(9999, 9999);
        
        // Without a visibility controller the bar is spawned and parented but neither initialized
        // nor subscribed to health changes.
        if (_visibilityController == null)
            return;

        _visibilityController.Initialize(_healthUiPoint, rect);
        _canvasBar.Initialize(stats.startingHealth);

        health.OnChanged += _canvasBar.OnChanged_Health;
    }

    public void OnPoolRecycle()
    {
        health.OnChanged -= _canvasBar.OnChanged_Health;
        _canvasBar.Recycle();
    }

    public abstract void InitializeAi();

    public abstract IDamageable DamageHandler { get; }

    private Vector3 RandomPosition(Transform fromTransform, Vector2 range)
    {
        // Each axis draws its own offset from range.x to range.y, so range (-5, 5) gives a point
        // in a 10-by-10 square around the transform; Y is set to 0, not to the transform's height.
        var offset = new Vector2(UnityEngine.Random.Range(range.x, range.y),
            UnityEngine.Random.Range(range.x, range.y));

        var destination =
            new Vector3(fromTransform.position.x + offset.x,
                0,
                fromTransform.position.z + offset.y);

        return destination;
    }

    public bool IsNear(Vector3 sourcePos, Vector3 destinationPos, float bound)
    {
        var distance = Vector3.Distance(destinationPos, sourcePos);
        return distance <= bound;
    }

    public void SetDestination(Vector3 destination)
    {
        if (!navMeshAgent.enabled) 
            return;
        
        navMeshAgent.SetDestination(destination);
    }

    public void SetRandomDestination(Vector2 range)
    {
        if (!navMeshAgent.enabled) 
            return;
        
        navMeshAgent.SetDestination(RandomPosition(transform, range));
    }


    public bool IsNavMeshReachedDestination()
    {
        if (!navMeshAgent.enabled)
            return false;
        // The 2-unit margin reports arrival early: with stoppingDistance 1, a remainingDistance of
        // 3 already gives 3 - 2 <= 1, which is true.
        return navMeshAgent.remainingDistance - 2f <= navMeshAgent.stoppingDistance;
    }

    public void LoadMinimapIcons(Sprite aliveEnemyIcon, Sprite deadEnemyIcon)
    {
        _aliveIcon = aliveEnemyIcon;
        _deadIcon = deadEnemyIcon;
        // SetDeadIcon later swaps to the dead sprite stored here.
        _minimapIcon.sprite = _aliveIcon;
    }

    public void SetDeadIcon()
    {
        _minimapIcon.sprite = _deadIcon;
    }
}
