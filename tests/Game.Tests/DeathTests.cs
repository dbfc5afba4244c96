/*
 * Kills the player in the World scene, either by a bird's hit or by setting health to zero, then
 * follows the Repeat button on the popup that appears. If Quest1 is not done, Repeat reloads into
 * the intro and writes no save file. If Quest1 is done, Repeat saves, and a new start on the same
 * data folder restores the quests and the replicator spawn but not the inventory. The last test
 * runs SceneLoader on its own and records its progress and the cover's alpha on every frame.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Game.Managers;
using Host;
using PixelCrushers;
using PixelCrushers.QuestMachine;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.WorldPlayTests;
using static Game.Tests.WorldTests;

namespace Game.Tests
{
    // The player's death, the Repeat popup and the reload through SceneLoader.
    public class DeathTests
    {
        /// <summary>
        /// The Accept button of the death popup, whose label reads Repeat.
        /// </summary>
        private const string Repeat = "HUDCanvas/AlertPopup(Clone)/Root/Accept";

        /// <summary>
        /// Whether this file exists after Repeat shows whether the reload saved.
        /// </summary>
        private static string SaveFile => Path.Combine(Play.DataDir, "_gameBeta1012.data");

        [Fact]
        public void AHitToZeroStopsTheInputShowsThePopupAndRepeatReloadsWithoutSaving()
        {
            var player = World();
            var bird = Object.FindObjectsOfType<Bird>().Single();
            player.engine.transform.position = bird.transform.position + new Vector3(2f, 0f, 0f);
            player.health.Set(3f);
            // Waits half a second at a time, up to 15 s, for the bird's first hit; starting from
            // 3, the health must end at exactly 0.
            for (var i = 0; i < 30 && player.health.Get() == 3f; i++) Play.Run("wait 0.5");
            Assert.Equal(0f, player.health.Get());
            Assert.True(player.isDead.Get());
            Assert.True(player.engine.animator.GetBool("IsDead"));
            Assert.False(player.engine.GetComponent<PlayerInput>().enabled);
            // The player's death is no enemy's: birds and drones live on.
            Assert.DoesNotContain(Object.FindObjectsOfType<Enemy>(), e => e.isDead);
            var screen = Play.Run("wait 0.5", "screen");
            Assert.Contains("HUDCanvas/AlertPopup(Clone)/Root/Title: It isn't the end", screen);
            Assert.Contains(Repeat + "/Label: Repeat", screen);
            var where = Pos(player);
            // Holding the vertical axis for half a second must leave the player where it was,
            // because its input is disabled.
            Play.Run("axis Vertical 1", "wait 0.5", "axis Vertical 0");
            Assert.Equal(where, Pos(player));

            screen = Play.Run("tap " + Repeat, "wait 0.5", "screen");
            Assert.Contains("IntroCanvas/AlertPopup(Clone)/Root/Title: Your game is outdated", screen);
            Assert.Null(Object.FindObjectOfType<GameManager>());
            Assert.Equal(100f, SceneLoader.Instance.Progress);
            Assert.True(GameManager.IsGameWasRestarted);
            Assert.False(GameManager.IsReplicatorReached);
            Assert.False(File.Exists(SaveFile));
        }

        [Fact]
        public void RepeatAfterQuest1SavesAndTheRestartBeginsAtTheReplicatorWithTheQuestsButNotTheInventory()
        {
            var player = World();
            Give("Wood");
            // These three messages complete Quest1 before the death.
            MessageSystem.SendMessage(null, "Kill", "QuestBirdSpawn1");
            MessageSystem.SendMessage(null, "DroneReach", "QuestDronePoint1");
            MessageSystem.SendMessage(null, "TakeLoot", "QuestLoot1");
            Assert.Equal(QuestState.Success, QuestMachine.GetQuestState("Quest1"));
            player.health.Set(0f);
            Play.Run("wait 0.5", "tap " + Repeat, "wait 0.5");
            Assert.True(File.Exists(SaveFile));
            Assert.True(GameManager.IsReplicatorReached);

            // keepData starts on the same data folder, as the app's next start would, so the save
            // written by Repeat is loaded.
            Play.Start("World", keepData: true);
            player = GameManager.Instance.player;
            Assert.Equal(GameManager.Instance.bioReplicatorSpawnPoint.position, Pos(player));
            Assert.Equal(100f, player.health.Get());
            Assert.Equal(QuestState.Success, QuestMachine.GetQuestState("Quest1"));
            Assert.Equal(QuestState.Active, QuestMachine.GetQuestState("Quest2"));
            Assert.Equal(0, Inventory.GetInventoryItemAmount(1));
        }

        // SceneLoader kept across loads: the loading scene first, then the others beside it with
        // the progress shared out, under a cover that fades in and out.
        [Fact]
        public void SceneLoaderSharesOutTheProgressAndFadesTheCoverAroundTheSwitch()
        {
            Play.Start("Loading");
            var loader = new GameObject("SceneLoader").AddComponent<SceneLoader>();
            // The loader and the Cover-tagged image both survive the scene switch, so the cover
            // can fade in before it and out after it.
            Object.DontDestroyOnLoad(loader);
            var cover = Play.Ui<Image>("Cover", null);
            cover.gameObject.tag = "Cover";
            Object.DontDestroyOnLoad(cover);
            // Extra is built in code as a second scene to load beside World.
            SceneManager.RegisterScene("Extra", () => new GameObject("Extra"));
            loader.Load("World", "Extra");
            var progress = new List<float>();
            var alpha = new List<float>();
            for (var i = 0; i < 120 && loader.Progress < 100f; i++)
            {
                Play.Run("frames 1");
                progress.Add(loader.Progress);
                alpha.Add(cover.color.a);
            }

            // With two scenes, the progress is expected to pass 50 and reach 99.9 before the final
            // 100.
            Assert.Contains(50f, progress);
            Assert.Contains(99.9f, progress);
            Assert.Equal(100f, loader.Progress);
            Assert.True(alpha.Max() >= 0.99f);
            // One second after reaching 100, the cover's alpha is back to zero and the loading UI
            // is gone.
            Play.Run("wait 1");
            Assert.True(cover.color.a <= 0f);
            Assert.NotNull(Object.FindObjectOfType<GameManager>());
            Assert.NotNull(GameObject.Find("Extra"));
            Assert.Null(Object.FindObjectOfType<LoadUI>());
        }
    }
}
