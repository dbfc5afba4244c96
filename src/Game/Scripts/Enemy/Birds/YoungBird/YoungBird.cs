using AI.Goap;
using Game.Managers;

namespace Game.Scripts.Enemy.Birds.YoungBird
{
    /// <summary>
    /// The young bird (GameManager's youndBirdPoolItem): a bird enemy planning with the YoungBird actions,
    /// whose attack needs it closer (1.5) than the grown bird's.
    /// </summary>
    public class YoungBird : global::Enemy, IDamageable
    {
        public override void InitializeAi()
        {
            dataSet.SetData("isPlayerDied", GameManager.Instance.player.isDead.Get());
            dataSet.SetData("InPlayerZone", false);

            goals.Add("ALIVE", new StayAliveGoal("STAY_ALIVE"));
            goals.Add("KILL_PLAYER", new KillPlayerGoal("KillPlayer"));

            possibleActions.Add(new YoungBirdStayAlive(this));
            possibleActions.Add(new YoungBirdKill(this));
            possibleActions.Add(new YoungBirdMoveToPlayer(this));
            possibleActions.Add(new YoundBirdAttackPlayer(this));
        }

        public override IDamageable DamageHandler => this;

        // Not clamped: at or below zero the death handler takes over.
        public void TakeDamage(float damage)
        {
            health.Set(health.Get() - damage);
        }
    }
}
