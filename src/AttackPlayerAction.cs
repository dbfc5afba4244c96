/*
 * A GOAP action toward "KillPlayer" that turns the bird to face the player and deals damage on a
 * timer. OnStart caches the Bird component and clears "InPlayerZone". Perform rotates the agent
 * each frame and, when the accumulated time reaches the bird's nextAttackTime, plays the attack
 * animation and lowers the player's health. Run resets that timer whenever the target is more than
 * 2.5 units away.
 */
using AI.Goap;
using Game.Managers;
using UnityEngine;

public class AttackPlayerAction : GoapAction
{
    private Bird _pawn;
    private float _attackElapsedTime;

    public AttackPlayerAction(GoapAgent agent, float delay = 1) : base(agent, delay)
    {
        goal = "KillPlayer";
        requiredRange = 1.5f;
        cost = 5;
        targetString = "PlayerModel";
        maxRunTime = 4;
        preconditions.Add("InPlayerZone", true);
        
    }

    public override void OnStart()
    {
        base.OnStart();
        _pawn = agent.GetComponent<Bird>();
        // Clearing the flag at once leaves the data set in the state MoveToPlayerAction needs as
        // its precondition.
        agent.dataSet.SetData("InPlayerZone", false);
    }

    public override void OnStop()
    {
        base.OnStop();
    }
    public override GoapAction Clone()
    {
        return new AttackPlayerAction(agent, 1).SetClone(originalObjectGUID);
    }

    public override void Perform()
    {
        Vector3 dirToPlayer = target.transform.position - agent.transform.position;
        // The turn is capped at deltaTime * 10 radians per frame, so at 0.02 s it turns at most
        // 0.2 radians; a magnitude delta of 0 keeps the forward vector's length.
        Vector3 newDir = Vector3.RotateTowards(agent.transform.forward, dirToPlayer, (Time.deltaTime * 10), 0.0f);
        agent.transform.rotation = Quaternion.LookRotation(newDir);

        _attackElapsedTime += Time.deltaTime;
        // With nextAttackTime 1 and frames of 0.25 s, the hit lands on the fourth frame and the
        // timer restarts at 0.
        if (_attackElapsedTime >= _pawn.stats.nextAttackTime)
        {
            _attackElapsedTime = 0;
            _pawn.animationHandler.PlayAttack();

            float playerCurrHealth = GameManager.Instance.player.health.Get() - _pawn.stats.damage;
            // Health 5 minus damage 10 gives -5, which is clamped to 0.
            playerCurrHealth = Mathf.Clamp(playerCurrHealth, 0, 100);
            GameManager.Instance.player.health.Set(playerCurrHealth);
        }
    }

    public override void Run(float deltaTime)
    {
        base.Run(deltaTime);

        float distance = Vector3.Distance(target.transform.position, agent.transform.position);
        // After the player returns, the bird waits a full nextAttackTime before striking again.
        if (distance > 2.5f)
        {
            _attackElapsedTime = 0;
            
        }
    }
}
