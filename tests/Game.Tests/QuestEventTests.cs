/*
 * Plays the World scene's quests through their events and checks what each one spawns, where the
 * mini-map points and which messages are sent. The first test walks Quest1 from killing the bird,
 * through following the drone, to taking the quest loot. That completes Quest1, activates Quest2
 * and points the map at the Spaceship. The second test records messages with Heard while the
 * player is moved through triggers, and checks that food, water and fire raise hunger and thirst
 * within bounds.
 */
using Game.Managers;
using Host;
using PixelCrushers.QuestMachine;
using UnityEngine;
using Xunit;
using static Game.Tests.WorldTests;

namespace Game.Tests
{
    // The quest events of the World scene, from the startup quest to the spaceship.
    public class QuestEventTests
    {
        /// <summary>
        /// Reads the mini-map renderer's private _targetTransform through Play.Get.
        /// </summary>
        private static Transform MapTarget() => (Transform) Play.Get(GameUIManager.Instance.miniMapCanvasRenderer, "_targetTransform");

        // The health bars showing under the stats canvas.
        public static int Bars() => GameUIManager.Instance.statsCanvasRect.GetComponentsInChildren<UIEnemyCanvasBar>().Length;

        /// <summary>
        /// Indexes Quest1's node list directly, so reordering the quest's nodes changes what each
        /// assert means.
        /// </summary>
        private static QuestNodeState Node(int index) => QuestMachine.quests["Quest1"].nodeList[index].state;

        [Fact]
        public void TheStartupQuestSpawnsTheBirdTheLeadingDroneAndTheLootThenStartsTheNextQuest()
        {
            var player = World();
            var game = GameManager.Instance;
            var bird = CombatTests.QuestBird;
            var bars = Bars();
            Assert.Equal(new Vector3(0f, 0f, 30f), bird.transform.position);
            Assert.Null(GameObject.Find("QuestBirdSpawn1"));
            Assert.Same(bird.transform, MapTarget());

            player.engine.transform.position = bird.transform.position + new Vector3(2f, 0f, 0f);
            // With the player 2 units from the bird, two attack taps 0.6 seconds apart kill it and
            // make node 1 active.
            Play.Run("wait 0.6", "tap HUDCanvas/HUD/Attack", "wait 0.6", "tap HUDCanvas/HUD/Attack", "frames 1");
            Assert.Equal(QuestNodeState.Active, Node(1));
            var drone = Object.FindObjectOfType<QuestDrone>();
            Assert.Equal(new Vector3(-4f, 0f, -4f), drone.transform.position);
            Assert.Same(drone.transform, MapTarget());

            // The drone waits while the player is away and leads while near.
            Play.Run("wait 1");
            Assert.Equal(new Vector3(-4f, 0f, -4f), drone.transform.position);
            // For up to 40 half-second steps, the player is kept 3 units beside the drone. The
            // loop stops as soon as the drone deactivates.
            for (var i = 0; i < 40 && drone.gameObject.activeSelf; i++)
            {
                player.engine.transform.position = drone.transform.position + new Vector3(3f, 0f, 0f);
                Play.Run("wait 0.5");
            }
            Assert.False(drone.gameObject.activeSelf);
            // The bar count is back to its value from before the kill.
            Assert.Equal(bars, Bars());
            Assert.Equal(QuestNodeState.True, Node(1));
            var loot = GameObject.Find("QuestLoot1");
            Assert.Same(game.lootContainersParent, loot.transform.parent);
            Assert.Equal(new Vector3(-22f, 0f, -22f), loot.transform.position);
            Assert.Same(loot.transform, MapTarget());
            // Clears Quest1's new-node flag, so the later checks see only the flag set when Quest2
            // starts.
            game.RemoveNewNodeQuest("Quest1");

            Goto(player, "QuestLoot1");
            Play.Run("wait 0.6", "tap HUDCanvas/HUD/Interaction", "wait 0.6");
            Assert.False(loot.activeSelf);
            Assert.Equal(EInteractionType.None, player.interactionType.Get());
            Assert.Equal(QuestState.Success, QuestMachine.GetQuestState("Quest1"));
            Assert.Equal(QuestState.Active, QuestMachine.GetQuestState("Quest2"));
            Assert.True(game.HasNewNodeByQuestID("Quest2"));
            Assert.False(game.HasNewNodeByQuestID("Quest1"));
            Assert.Equal("Spaceship", MapTarget().name);

            Goto(player, "Spaceship");
            Assert.Equal(QuestState.Success, QuestMachine.GetQuestState("Quest2"));
        }

        [Fact]
        public void WorldTriggersSendTheirMessagesAndFoodAndWaterApplyTheirs()
        {
            var player = World();
            // heard.All keeps messages in the order they were sent, which the GetRange and index
            // checks below rely on.
            using var heard = new Heard("Kill", "Reach", "Build", "Get", "Hack");
            Goto(player, "TargetEntity");
            Goto(player, "QuestStep");
            Assert.Equal(new[] { "Kill Target", "Reach QuestStep" }, heard.All);

            player.hunger.Set(10f);
            player.thirst.Set(10f);
            Goto(player, "Food");
            Goto(player, "Water");
            // From a start of 10, food may raise hunger up to 60 and water may raise thirst up to
            // 80.
            Assert.InRange(player.hunger.Get(), 10f, 60f);
            Assert.InRange(player.thirst.Get(), 10f, 80f);
            Assert.Equal(new[] { "Get Food", "Get Liquid" }, heard.All.GetRange(2, 2));
            // Fire quenches too, by up to 90.
            player.thirst.Set(10f);
            Goto(player, "Fire");
            // A lower bound just above 10 requires fire to raise thirst by some amount.
            Assert.InRange(player.thirst.Get(), 10.001f, 100f);
            // Food and fire are both gone after use.
            Assert.Null(GameObject.Find("Food"));
            Assert.Null(GameObject.Find("Fire"));

            Goto(player, "MockZone");
            Play.Run("wait 0.6", "tap HUDCanvas/HUD/Interaction");
            Assert.Equal("Hack MockZone", heard.All[4]);
            // After the hack interaction, the player's interactionAction is cleared.
            Assert.Null(player.interactionAction);
        }
    }
}
