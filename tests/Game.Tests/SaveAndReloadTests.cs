/*
 * Checks what survives a save and reload. QuestMetadataManager keeps the quest messages sent under
 * the current node, and the first test watches them move from KillBird to FollowDrone and be
 * replayed on load without duplicates. The second test changes position, stats, inventory, a
 * building, a setting and quest progress, then quits so the save files are written. It then starts
 * World again with keepData and reads each value back.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Game.Data;
using Game.Managers;
using Host;
using PixelCrushers.QuestMachine;
using UnityEngine;
using Xunit;
using static Game.Tests.WorldPlayTests;
using static Game.Tests.WorldTests;

namespace Game.Tests
{
    // The quest metadata and the save files, written and read back on the next start.
    public class SaveAndReloadTests
    {
        /// <summary>
        /// Casts a node's entry in Serialize() to a list of records and joins each record's message
        /// and parameter with a space.
        /// </summary>
        private static string[] Kept(string node) =>
            ((List<Dictionary<string, object>>) QuestMetadataManager.Instance.Serialize()[node]).Select(m => m["message"] + " " + m["parameter"]).ToArray();

        [Fact]
        public void QuestMessagesAreKeptUnderTheStartedNodeDroppedOnSuccessAndReplayedAfterALoad()
        {
            World();
            Assert.Equal(new[] { "Quest State Changed Quest1", "ApplyDialogue CrashSite", "SpawnBird QuestBirdSpawn1" }, Kept("KillBird"));
            CombatTests.QuestBird.DamageHandler.TakeDamage(20f);
            // After 20 damage to the quest bird, KillBird's messages are dropped and FollowDrone
            // is the only node kept.
            Assert.Equal(new[] { "FollowDrone" }, QuestMetadataManager.Instance.Serialize().Keys);
            Assert.Equal(new[] { "Quest State Changed Quest1", "SpawnDrone QuestDroneSpawn1", "ApplyBubble QuestDrone", "MoveDronePosition QuestDronePoint1" },
                Kept("FollowDrone"));
            Play.Run("pause");
            // Loaded again while FollowDrone is current: the replay neither throws nor files its messages twice.
            GameManager.Instance.LoadQuestSaveData();
            // There are still four messages after the load, so the replay did not file them a
            // second time.
            Assert.Equal(4, Kept("FollowDrone").Length);

            // keepData restarts World on the data saved so far.
            World(keepData: true);
            Assert.Equal(QuestNodeState.Active, QuestMachine.quests["Quest1"].nodeList[1].state);
            Assert.Equal(4, Kept("FollowDrone").Length);
            var drone = Object.FindObjectOfType<QuestDrone>();
            // The drone is back within half a unit of (-4, 0, -4) and again heads for
            // QuestDronePoint1.
            Assert.True(Vector3.Distance(new Vector3(-4f, 0f, -4f), drone.transform.position) < 0.5f);
            Assert.Equal("QuestDronePoint1", drone.OnPositionReachParameter);
            Assert.Contains("Follow me!", Session.Screen());
            Assert.Null(GameObject.Find("QuestDronePoint1"));
            // No enemy waits on the bird's death parameter, so the finished kill step does not
            // bring the bird back.
            Assert.DoesNotContain(Object.FindObjectsOfType<Enemy>(), e => e.OnDeathQuestParameter == "QuestBirdSpawn1");
        }

        [Fact]
        public void QuitWritesTheGameAppAndAnalyticsFilesAndTheNextStartReadsThemBack()
        {
            var player = World();
            Give("Wood", 7);
            player.engine.transform.position = new Vector3(5f, 0f, 5f);
            player.health.Set(70f);
            player.hunger.Set(60f);
            player.thirst.Set(50f);
            App.Instance.UserSettings.isShadowsOn = true;
            // Builds a floor through the HUD, as in the build popup test, which takes 4 of the 7
            // wood.
            Play.Run("tap HUDCanvas/HUD/BuildMode", "wait 1", "tap HUDCanvas/BuildPopup(Clone)/Root/Items/Content/BuildingItem", "tap HUDCanvas/BuildPopup(Clone)/Root/Tooltip/Confirm/Apply");
            Assert.Equal(1, GameManager.Instance.buildingParent.childCount);
            CombatTests.QuestBird.DamageHandler.TakeDamage(20f);
            // The pause stamp is taken before quitting. After reload, it must be at least this
            // value and match the analytics session data.
            var pauseStamp = AuthenticationManager.Instance.UserData.pauseEnterStamp;
            Play.Run("quit");
            // Quitting must leave all three files in Play.DataDir.
            foreach (var file in new[] { "_gameBeta1012.data", "_app.data", "_analyticsBeta.data" }) Assert.True(File.Exists(Path.Combine(Play.DataDir, file)), file);

            player = World(keepData: true);
            Assert.Equal(new Vector3(5f, 0f, 5f), Pos(player));
            Assert.Equal(new[] { 70f, 60f, 50f }, new[] { player.health.Get(), player.hunger.Get(), player.thirst.Get() });
            // 3 is the 7 given less the 4 spent on the floor.
            Assert.Equal(3, Inventory.GetInventoryItemAmount(1));
            Assert.Equal(QuestNodeState.True, QuestMachine.quests["Quest1"].nodeList[0].state);
            Assert.Equal(QuestNodeState.Active, QuestMachine.quests["Quest1"].nodeList[1].state);
            var part = GameManager.Instance.buildingParent.GetChild(0);
            // The saved floor reloads at the grid's position.
            Assert.Equal(GameManager.Instance.baseBuildingGrid.transform.position, part.position);
            Assert.True(App.Instance.UserSettings.isShadowsOn);
            // Restoring the shadow setting also applies it, so QualitySettings.shadows is
            // HardOnly.
            Assert.Equal(ShadowQuality.HardOnly, QualitySettings.shadows);
            Assert.True(AuthenticationManager.Instance.UserData.pauseEnterStamp >= pauseStamp);
            Assert.Equal(AuthenticationManager.Instance.UserData.pauseEnterStamp,
                System.Convert.ToInt64(AnalyticsSaveManager.Instance.GetSaveData("sessionData")["pauseEnterStamp"]));
        }
    }
}
