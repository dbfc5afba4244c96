using Game.Managers;
using Host;
using PixelCrushers;
using UnityEngine;
using Xunit;
using static Game.Tests.WorldTests;

namespace Game.Tests
{
    // Jobs 13-14: the journal panel and the options popup of the World scene.
    public class MenuJobTests
    {
        private const string Journal = "Canvas/JournalPanel(Clone)/Root/";

        [Fact]
        public void JournalListsTheGiversQuestsWithObjectivesAndOpeningClearsTheNewMark()
        {
            World();
            Play.Run("tap HUDCanvas/HUD/Inventory", "wait 0.5", "tap Canvas/MetaGameRootPanel(Clone)/Tabs/Journal", "wait 0.5");
            var screen = Session.Screen();
            Assert.Contains(Journal + "Quests/Content/QuestStatusButton/Title: After the crash", screen);
            Assert.Contains(Journal + "Quests/Content/QuestStatusButton/State: new", screen);
            Assert.DoesNotContain("The spaceship", screen);
            Assert.Contains(Journal + "Description/Text: Deal with the bird, follow the drone", screen);
            Assert.Contains(Journal + "Objectives/Content/ObjectiveStatus[2]/Title: Take the cargo", screen);
            Assert.True(GameManager.Instance.HasNewNodeByQuestID("Quest1"));

            Play.Run("tap " + Journal + "Quests/Content/QuestStatusButton", "frames 1");
            Assert.Contains("QuestStatusButton/State: progress", Session.Screen());
            Assert.False(GameManager.Instance.HasNewNodeByQuestID("Quest1"));

            Play.Run("tap " + Journal + "Objectives/Content/ObjectiveStatus[1]", "frames 1");
            Assert.Contains(Journal + "Description/Text: Follow the drone to its landing point", Session.Screen());

            // The first objective done: it shows completed on the next look, the quest new again.
            MessageSystem.SendMessage(null, "Kill", "QuestBirdSpawn1");
            Play.Run("tap Canvas/MetaGameRootPanel(Clone)/Tabs/Inventory", "wait 0.5", "tap Canvas/MetaGameRootPanel(Clone)/Tabs/Journal", "wait 0.5");
            screen = Session.Screen();
            Assert.Contains("ObjectiveStatus/State: completed", screen);
            Assert.Contains("ObjectiveStatus[1]/State: active", screen);
            Assert.Contains("QuestStatusButton/State: new", screen);
        }

        [Fact]
        public void OptionsTogglesKeepShadowsAndPostEffectsInTheUserSettingsAndResumeCloses()
        {
            World();
            QualitySettings.shadows = ShadowQuality.Disable;
            Play.Run("tap HUDCanvas/HUD/Options", "wait 0.5");
            Assert.Contains("HUDCanvas/OptionsMenuPopup(Clone)/Root/Title: Options", Session.Screen());

            Play.Run("tap HUDCanvas/OptionsMenuPopup(Clone)/Root/Shadows");
            Assert.True(App.Instance.UserSettings.isShadowsOn);
            Assert.Equal(ShadowQuality.HardOnly, QualitySettings.shadows);
            Assert.False(App.Instance.UserSettings.isPostProcessingOn);
            Play.Run("tap HUDCanvas/OptionsMenuPopup(Clone)/Root/PostEffect");
            Assert.True(App.Instance.UserSettings.isPostProcessingOn);
            Play.Run("tap HUDCanvas/OptionsMenuPopup(Clone)/Root/Shadows");
            Assert.False(App.Instance.UserSettings.isShadowsOn);
            Assert.Equal(ShadowQuality.Disable, QualitySettings.shadows);

            Play.Run("tap HUDCanvas/OptionsMenuPopup(Clone)/Root/Resume", "wait 0.6");
            Assert.DoesNotContain("OptionsMenuPopup", Session.Screen());
        }
    }
}
