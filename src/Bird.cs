/*
 * Configures an enemy that plans with GOAP. It starts from the player's current death flag and an
 * out-of-zone flag, pursues either staying alive or killing the player, and uses the four bird
 * actions to get there.
 */
using AI.Goap;
using Game.Managers;
using Game.Scripts.Enemy.Birds.YoungBird;
using UnityEngine;

public class Bird : global::Enemy, IDamageable
{
    public override void InitializeAi()
    {
        this.dataSet.SetData("isPlayerDied", GameManager.Instance.player.isDead.Get());
        this.dataSet.SetData("InPlayerZone", false);

        this.goals.Add("ALIVE", new StayAliveGoal("STAY_ALIVE"));
        this.goals.Add("KILL_PLAYER", new KillPlayerGoal("KillPlayer"));

        possibleActions.Add(new BirdStayAlive(this));
        possibleActions.Add(new BirdKill(this));
        possibleActions.Add(new BirdMoveToPlayer(this));
        possibleActions.Add(new BirdAttackPlayer(this));
    }
    public override IDamageable DamageHandler => this;
    public void TakeDamage(float damage)
    {
        // The result is stored unclamped, so overkill leaves negative health, which
        // BirdDeathHandler reads as death.
        float health = this.health.Get() - damage;
        this.health.Set(health);
    }
}
