using AI.Goap;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The bird's goals and actions on a goal-driven agent: which action runs, and re-planning.
    public class GoapTests
    {
        private static GoapAction Current(GoapAgent agent) => (GoapAction) Play.Get(agent, "_currentAction");

        private static GoapAgent Bird(out GameObject player)
        {
            Play.Start("Loading");
            player = new GameObject("PlayerModel");
            var agent = new GameObject("Bird").AddComponent<GoapAgent>();
            agent.dataSet.SetData("isPlayerDied", false);
            agent.dataSet.SetData("InPlayerZone", false);
            agent.goals.Add("ALIVE", new StayAliveGoal("STAY_ALIVE"));
            agent.goals.Add("KILL_PLAYER", new KillPlayerGoal("KillPlayer"));
            agent.possibleActions.Add(new BirdStayAlive(agent));
            agent.possibleActions.Add(new BirdKill(agent));
            agent.possibleActions.Add(new BirdMoveToPlayer(agent));
            agent.possibleActions.Add(new BirdAttackPlayer(agent));
            return agent;
        }

        [Fact]
        public void FarPlayerMeansWanderingNearPlayerMeansTheCheapestApproach()
        {
            var agent = Bird(out var player);
            player.transform.position = new Vector3(20, 0, 0);
            Play.Run("frames 1");
            Assert.IsType<BirdStayAlive>(Current(agent));

            var near = Bird(out player);
            player.transform.position = new Vector3(5, 0, 0);
            Play.Run("frames 1");
            var approach = Current(near);
            Assert.IsType<BirdMoveToPlayer>(approach);
            Assert.NotSame(near.possibleActions[2], approach);
            Assert.Same(player, approach.target);
        }

        [Fact]
        public void InZoneTheCheaperAttackRunsItsTimeThenTheAgentApproachesAgain()
        {
            var agent = Bird(out var player);
            agent.dataSet.SetData("InPlayerZone", true);
            player.transform.position = new Vector3(2, 0, 0);
            Play.Run("frames 1");
            var attack = Current(agent);
            Assert.IsType<BirdAttackPlayer>(attack);
            Assert.False(agent.dataSet.Meets(new System.Collections.Generic.Dictionary<string, object> { { "InPlayerZone", true } }));

            // Out of reach the attack performs nothing but still runs its four seconds.
            player.transform.position = new Vector3(6, 0, 0);
            Play.Run("wait 3.9");
            Assert.Same(attack, Current(agent));
            Play.Run("wait 0.2");
            Assert.IsType<BirdMoveToPlayer>(Current(agent));
            Assert.Null(attack.target);
        }
    }
}
