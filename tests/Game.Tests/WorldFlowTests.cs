using System.IO;
using System.Linq;
using Game.Managers;
using Host;
using PixelCrushers.QuestMachine;
using UnityEngine;
using Xunit;
using static Game.Tests.WorldTests;

namespace Game.Tests
{
    // Jobs 15-21: combat, enemies, the startup quest line and saves in the World scene; and the
    // chest's loot rolls under a fixed seed.
    public class WorldFlowTests
    {
        private static Enemy QuestBird() =>
            Object.FindObjectsOfType<Enemy>().Single(e => e.OnDeathQuestParameter == "QuestBirdSpawn1");

        [Fact]
        public void AttackHitsTheNearestEnemyForTenWithinItsClickRate()
        {
            var player = World();
            var bird = QuestBird();
            player.engine.transform.position = bird.transform.position + new Vector3(2f, 0f, 0f);
            Play.Run("wait 0.6", "tap HUDCanvas/HUD/Attack", "tap HUDCanvas/HUD/Attack");
            Assert.Equal(bird.stats.startingHealth - 10f, bird.health.Get());
            Play.Run("wait 0.6", "tap HUDCanvas/HUD/Attack");
            Assert.Equal(bird.stats.startingHealth - 20f, bird.health.Get());

            player.engine.transform.position = bird.transform.position + new Vector3(20f, 0f, 0f);
            var health = bird.health.Get();
            Play.Run("wait 0.6", "tap HUDCanvas/HUD/Attack");
            Assert.Equal(health, bird.health.Get());
        }

        [Fact]
        public void KillingTheQuestBirdLeavesACorpseAndMovesTheQuestToTheDrone()
        {
            var player = World();
            var bird = QuestBird();
            Assert.Equal(QuestNodeState.Active, QuestMachine.GetQuestNodeState(new PixelCrushers.StringField("Quest1"), new PixelCrushers.StringField("KillBird")));
            bird.DamageHandler.TakeDamage(bird.stats.startingHealth);
            Play.Run("frames 2");
            Assert.True(bird.isDead);
            Assert.Contains(Object.FindObjectsOfType<LootContainer>(), c => c.transform.parent == GameManager.Instance.lootContainersParent
                && Vector3.Distance(c.transform.position, bird.transform.position) < 0.01f && c.generatedLoot.Count > 0);
            Assert.Equal(QuestNodeState.True, QuestMachine.GetQuestNodeState(new PixelCrushers.StringField("Quest1"), new PixelCrushers.StringField("KillBird")));
            Assert.Equal(QuestNodeState.Active, QuestMachine.GetQuestNodeState(new PixelCrushers.StringField("Quest1"), new PixelCrushers.StringField("FollowDrone")));
            Assert.Single(Object.FindObjectsOfType<QuestDrone>());
        }

        [Fact]
        public void BirdsCloseInAndAttackOnTheirCooldownClampingHealth()
        {
            var player = World();
            var bird = QuestBird();
            player.health.Set(4f);
            player.engine.transform.position = bird.transform.position + new Vector3(6f, 0f, 0f);
            Play.Run("wait 8");
            Assert.True(Vector3.Distance(bird.transform.position, Pos(player)) < 3.5f);
            Assert.Equal(4f - bird.stats.damage, player.health.Get());
            Play.Run("wait 12");
            Assert.Equal(0f, player.health.Get());
        }

        [Fact]
        public void QuitSavesThePlayerQuestsAndInventoryAndTheNextStartRestoresThem()
        {
            var player = World();
            player.engine.transform.position = new Vector3(3f, 0f, -5f);
            player.health.Set(64f);
            WorldPlayTests.Give("Stone", 3);
            QuestBird().DamageHandler.TakeDamage(100f);
            Play.Run("frames 2", "quit");
            Assert.True(File.Exists(Play.DataDir + "_gameBeta1012.data"));
            Assert.True(File.Exists(Play.DataDir + "_app.data"));

            player = World(keepData: true);
            Play.Run("wait 1");
            Assert.Equal(new Vector3(3f, 0f, -5f), Pos(player));
            Assert.Equal(64f, player.health.Get());
            Assert.Equal(QuestNodeState.True, QuestMachine.GetQuestNodeState(new PixelCrushers.StringField("Quest1"), new PixelCrushers.StringField("KillBird")));
            Assert.Equal(3, WorldPlayTests.Inventory.GetInventoryItemAmount(3));
        }

        [Fact]
        public void ChestLootRollsRepeatUnderTheSameSeed()
        {
            int[] Roll(int seed)
            {
                Random.InitState(seed);
                World();
                var chest = GameObject.Find("Chest").GetComponent<LootContainer>();
                Assert.True(chest.IsLootGenerated);
                return chest.generatedLoot.Select(i => i.GetComponent<UI_Item>().itemID).ToArray();
            }

            var first = Roll(11);
            Assert.All(first, id => Assert.Contains(id, new[] { 1, 3, 32 }));
            Assert.InRange(first.Length, 3, 6);
            Assert.Equal(first, Roll(11));
        }

        [Fact]
        public void DeathStopsInputAndShowsTheNotice()
        {
            var player = World();
            player.health.Set(0f);
            Play.Run("wait 1");
            Assert.True(player.isDead.Get());
            Assert.False(player.engine.GetComponent<PlayerInput>().enabled);
            Assert.Contains("It isn't the end", Session.Screen());
        }
    }
}
