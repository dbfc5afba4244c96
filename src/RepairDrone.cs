/*
 * Sets up an enemy's goal-driven AI by seeding its data set with world facts, registering survival
 * and kill goals, and listing the actions the planner may pick from.
 */
using AI.Goap;
using UnityEngine;

public class RepairDrone : Enemy, IDamageable
{
    public override void InitializeAi()
    {
        // Copies the player's current death state once, at setup time.
        dataSet.SetData("isPlayerDied", Game.Managers.GameManager.Instance.player.isDead.Get());
        dataSet.SetData("InPlayerZone", false);

        goals.Add("ALIVE", new StayAliveGoal("STAY_ALIVE", 1f));
        goals.Add("KILL_PLAYER", new KillPlayerGoal("KillPlayer", 1f));

        possibleActions.Add(new BirdStayAlive(this));
        possibleActions.Add(new BirdKill(this));
        possibleActions.Add(new BirdMoveToPlayer(this));
        possibleActions.Add(new BirdAttackPlayer(this));
    }

    public override IDamageable DamageHandler => this;

    public void TakeDamage(float damage)
    {
        // Health is not clamped, so 5 health taking 8 damage becomes -3.
        float hp = health.Get() - damage;
        health.Set(hp);
    }

}
