/*
 * GOAP action that attacks the player at a required range of 1.5 units once the zone flag is set.
 * Perform turns the agent toward the player and, each time the timer reaches nextAttackTime, plays
 * the attack and deals the enemy's damage. Run resets the timer whenever the player is more than
 * 2.5 units away.
 */
using AI.Goap;
using Game.Managers;
using Garmerel.Utils;
using UnityEngine;

public class YoundBirdAttackPlayer : GoapAction
{
    private Enemy _pawn;
    private float _attackElapsedTime;

    public YoundBirdAttackPlayer(GoapAgent agent, float delay = 1f) : base(agent, delay)
    {
        goal = "KillPlayer";
        requiredRange = 1.5f;
        cost = 5f;
        targetString = "PlayerModel";
        maxRunTime = 4f;
        preconditions.Add("InPlayerZone", true);
    }

    public override void OnStart()
    {
        base.OnStart();
        _pawn = agent.GetComponent<Enemy>();
        // Clearing the zone flag on start means a later attack plan needs a move action to set it
        // again.
        agent.dataSet.SetData("InPlayerZone", false);
    }
    public override void OnStop()
    {
        base.OnStop();
    }
    public override GoapAction Clone()
    {
        return new YoundBirdAttackPlayer(agent).SetClone(originalObjectGUID);
    }

    public override void Perform()
    {
        var dirToPlayer = target.transform.position - agent.transform.position;
        // The agent turns at most 10 radians per second, so facing catches up over several frames.
        var newDir = Vector3.RotateTowards(agent.transform.forward, dirToPlayer, Time.deltaTime * 10, 0);
        agent.transform.rotation = Quaternion.LookRotation(newDir);

        _attackElapsedTime += Time.deltaTime;
        if (_attackElapsedTime >= _pawn.stats.nextAttackTime)
        {
            _attackElapsedTime = 0;

            _pawn.animationHandler.PlayAttack();

            float playerCurrentHealth = GameManager.Instance.player.health.Get() - _pawn.stats.damage;

            // Clamped to 0–100: 8 health and 10 damage store 0, not -2.
            playerCurrentHealth = Mathf.Clamp(playerCurrentHealth, 0f, 100f);
            GameManager.Instance.player.health.Set(playerCurrentHealth);
        }
    }

    public override void Run(float deltaTime)
    {
        base.Run(deltaTime);
        var distance = Vector3.Distance(target.transform.position, agent.transform.position);

        // Past 2.5 units the timer is zeroed on every Run, so no hit lands until the agent is back
        // within that distance.
        if (distance > 2.5f)
        {
            _attackElapsedTime = 0;
        }
    }
}
