using System.Collections.Generic;
using System.Linq;
using AI.Goap;
using UnityEngine;
using Xunit;
using static Game.Tests.WorldTests;

namespace Game.Tests
{
    // The World's bird on its goal-driven agent: which action runs, and re-planning when its time is up.
    public class GoapTests
    {
        private static GoapAction Current(GoapAgent agent) => (GoapAction) Play.Get(agent, "_currentAction");

        [Fact]
        public void FarPlayerMeansWanderingNearPlayerMeansTheCheapestApproach()
        {
            var player = World();
            var bird = Object.FindObjectsOfType<Bird>().Single();
            Assert.IsType<BirdStayAlive>(Current(bird));

            // The wander runs its second, then the approach beats the dearer kill.
            player.engine.transform.position = bird.transform.position + new Vector3(5f, 0f, 0f);
            Play.Run("wait 1");
            var approach = Current(bird);
            Assert.IsType<BirdMoveToPlayer>(approach);
            Assert.NotSame(bird.possibleActions[2], approach);
            Assert.Same(player.engine.gameObject, approach.target);
        }

        [Fact]
        public void InZoneTheCheaperAttackRunsItsTimeThenTheAgentApproachesAgain()
        {
            var player = World();
            var bird = Object.FindObjectsOfType<Bird>().Single();
            player.engine.transform.position = bird.transform.position + new Vector3(2f, 0f, 0f);
            for (var i = 0; i < 150 && !(Current(bird) is BirdAttackPlayer); i++) Play.Run("frames 1");
            var attack = Current(bird);
            Assert.IsType<BirdAttackPlayer>(attack);
            Assert.False(bird.dataSet.Meets(new Dictionary<string, object> { { "InPlayerZone", true } }));

            // Out of reach the attack performs nothing but still runs its four seconds.
            player.engine.transform.position = bird.transform.position + new Vector3(6f, 0f, 0f);
            Play.Run("wait 3.9");
            Assert.Same(attack, Current(bird));
            Play.Run("wait 0.2");
            Assert.IsType<BirdMoveToPlayer>(Current(bird));
            Assert.Null(attack.target);
        }
    }
}
