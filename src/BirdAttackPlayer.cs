/*
 * GOAP action that attacks the player once the agent is in the player's zone. Each Perform turns
 * the agent toward the player and adds frame time to a timer. When the timer reaches the enemy's
 * nextAttackTime, the action plays the attack and subtracts damage from the player's health. Run
 * zeroes the timer whenever the player is farther than 2.5 units.
 */
using AI.Goap;
using Game.Managers;
using Garmerel.Utils;
using UnityEngine;

public class BirdAttackPlayer : GoapAction
{
    private Enemy _pawn;
    private float _attackElapsedTime;

    public BirdAttackPlayer(GoapAgent agent, float delay = 1f) : base(agent, delay)
    {
        goal = "KillPlayer";
        requiredRange = 3f;
        cost = 5f;
        targetString = "PlayerModel";
        maxRunTime = 4f;
        preconditions.Add("InPlayerZone", true);
    }

    public override void OnStart()
    {
        base.OnStart();
        _pawn = agent.GetComponent<Enemy>();
        // The zone flag is cleared as soon as the attack starts; only the move actions in this
        // code set it back to true.
        agent.dataSet.SetData("InPlayerZone", false);
    }
    public override void OnStop()
    {
        base.OnStop();
    }
    public override GoapAction Clone()
    {
        return new BirdAttackPlayer(agent).SetClone(originalObjectGUID);
    }

    public override void Perform()
    {
        var dirToPlayer = target.transform.position - agent.transform.position;
        // Turns at most 10 radians per second toward the player, keeping the forward vector's
        // length.
        var newDir = Vector3.RotateTowards(agent.transform.forward, dirToPlayer, Time.deltaTime * 10, 0);
        agent.transform.rotation = Quaternion.LookRotation(newDir);

        _attackElapsedTime += Time.deltaTime;
        if (_attackElapsedTime >= _pawn.stats.nextAttackTime)
        {
            _attackElapsedTime = 0;

            _pawn.animationHandler.PlayAttack();

            float playerCurrentHealth = GameManager.Instance.player.health.Get() - _pawn.stats.damage;

            // Clamped to 0–100, so 5 health minus 20 damage stores 0, not -15.
            playerCurrentHealth = Mathf.Clamp(playerCurrentHealth, 0f, 100f);
            GameManager.Instance.player.health.Set(playerCurrentHealth);
        }
    }

    public override void Run(float deltaTime)
    {
        base.Run(deltaTime);
        var distance = Vector3.Distance(target.transform.position, agent.transform.position);

        // Beyond 2.5 units the count restarts, so a hit needs a full nextAttackTime spent within
        // that distance.
        if (distance > 2.5f)
        {
            _attackElapsedTime = 0;
        }
    }
}
