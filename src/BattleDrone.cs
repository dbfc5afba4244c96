/*
 * Sets up a GOAP-driven enemy. InitializeAi seeds the planner's world state with the player's
 * death flag and a cleared zone flag, registers staying alive and killing the player as goals, and
 * supplies the four bird actions the planner chooses from.
 */
using AI.Goap;
using Game.Managers;
using Game.Scripts.Enemy.Birds.YoungBird;
using UnityEngine;

public class BattleDrone : global::Enemy, IDamageable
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
        // Health is not clamped here, so it can go below zero; the death handlers treat any
        // negative value as death.
        float health = this.health.Get() - damage;
        this.health.Set(health);
    }
}
