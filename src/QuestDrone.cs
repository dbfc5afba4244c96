/*
 * A damageable drone that leads the player to a point. SetDestination gives it a target. Each
 * Update lets it move only while the player is within _playerWaitDistance, then sends a quest
 * message and recycles itself once within 1 unit of the target. Pool spawn and recycle hooks
 * create and release its health bar.
 */
using Game.Managers;
using Garmerel.Utils;
using Garmerel.Utils.Optimizations;
using UnityEngine;
using UnityEngine.AI;

public class QuestDrone : MonoBehaviour, IDamageable
{
    public static readonly int DRONE_START_HEALTH = 100;

    public bool isDead;
    public NavMeshAgent navMeshAgent;
    public QuestDroneAnimationHandler animationHandler;
    public GameObject model;
        
    private Transform _myTransform;
    private Transform _playerTransform;
    private bool _playerPositionReady;
    private bool _isMovePositionReady;

    [SerializeField] 
    private float _playerWaitDistance = 0;

    [Header("UI")]
    [SerializeField]
    private Transform _healthUiPoint;

    [Header("QuestSystem")]
    public string OnPositionReachMessage;
    public string OnPositionReachParameter;

    public NotifiableValue<float> health;

    // target position
    private Vector3 _positionToMove = new Vector3();

    private GameObject _healthBarRoot;


    public void TakeDamage(float damage)
    {
        float health = this.health.Get() - damage;
        this.health.Set(health);
    }
    
    /// <param name="positionToMove">global position</param>
    public void SetDestination(Vector3 positionToMove)
    {
        if (!navMeshAgent.enabled)
        {
            return;
        }
            
        _positionToMove.Set(positionToMove.x, positionToMove.y, positionToMove.z);
        navMeshAgent.SetDestination(_positionToMove);
        // The agent starts stopped; Update releases it only when the player is in range.
        navMeshAgent.isStopped = true;
        _isMovePositionReady = true;
    }

    public void Awake()
    {
        _myTransform = transform;
            
        GameObject playerObj = GameObject.FindGameObjectWithTag("Player");
        if (playerObj == null)
        {
            // Without a player, _playerPositionReady stays false and Update never moves or
            // finishes the drone.
            Debug.LogError("QuestDrone -> Awake: player not found!");
        }
        else
        {
            _playerTransform = playerObj.transform;
            _playerPositionReady = true;
        }

        // Health is rebuilt at 100 in Awake, replacing any value assigned before.
        health = new NotifiableValue<float>(DRONE_START_HEALTH);
    }

    private void Update()
    {
        // Animation speed follows the agent's actual velocity, so it drops toward 0 while the
        // drone waits.
        animationHandler.Animator.SetFloat("horizontalVelocity", navMeshAgent.velocity.magnitude);

        if (_isMovePositionReady && _playerPositionReady)
        {
            if (IsReachedTargetPosition())
            {
                PixelCrushers.MessageSystem.SendMessage
                (
                    this,
                    OnPositionReachMessage,
                    OnPositionReachParameter
                );

                gameObject.Recycle();
            }
            else
            {
                // With _playerWaitDistance 5, a player 6 units away keeps the agent stopped; at 4
                // units it moves.
                navMeshAgent.isStopped = !IsPlayerInRange();
            }
        }
    }

    private bool IsPlayerInRange()
    {
        float distance = Vector3.Distance(_myTransform.position, _playerTransform.position);
        return distance <= _playerWaitDistance;
    }

    private bool IsReachedTargetPosition()
    {
        float distance = Vector3.Distance(_myTransform.position, _positionToMove);
        // The flag check repeats Update's guard, so a drone with no destination never counts as
        // arrived.
        return _isMovePositionReady && distance < 1f;
    }

    public void OnPoolSpawn()
    {
        _healthBarRoot = ObjectPool.Spawn
        (
            GameManager.Instance.gameSettings.enemyHealthbar.prefab,
            Vector3.zero,
            Quaternion.identity
        );

        // Passing false keeps the bar's local layout instead of its world position when
        // reparenting to the canvas.
        _healthBarRoot.transform.SetParent(GameUIManager.Instance.statsCanvasRect.transform, false);
    }

    public void OnPoolRecycle()
    {
        _healthBarRoot.Recycle();
    }
}
