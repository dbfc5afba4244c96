/*
 * Walks the player into the CrashSite area and drives the dialogue popup with its Continue and
 * Accept buttons. Each step reads the screen text and checks which portrait side is filled.
 * Leaving and coming back brings no second popup. Another test loads the same dialogue twice into
 * the open popup and checks that only the latest callback is answered. The last test kills the
 * quest bird with two attacks, which raises the quest drone's bubble.
 */
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.WorldTests;

namespace Game.Tests
{
    // The quest's dialogue at a DialogueListener, and the quest drone's bubble.
    public class DialogueTests
    {
        private const string Popup = "HUDCanvas/DialoguePopup(Clone)/Root/";

        /// <summary>
        /// Gives null when no object is found at that path, which is how an empty portrait side is
        /// detected.
        /// </summary>
        private static string Portrait(string side)
        {
            var image = GameObject.Find(Popup + side);
            return image == null ? null : image.GetComponent<Image>().sprite.name;
        }

        [Fact]
        public void TheCrashSiteShowsTheDialogueOnceStepByStepWithAlternatingPortraits()
        {
            var player = World();
            var away = Pos(player);
            Goto(player, "CrashSite");
            var screen = Play.Run("wait 0.5", "screen");
            Assert.Contains(Popup + "Title: Drone", screen);
            Assert.Contains(Popup + "Description: You made it out of the wreck. Can you hear me?", screen);
            Assert.Equal("portrait_drone", Portrait("LeftCharacter"));
            Assert.Null(Portrait("RightCharacter"));

            screen = Play.Run("tap " + Popup + "Continue", "screen");
            Assert.Contains(Popup + "Title: Survivor", screen);
            Assert.Contains(Popup + "Description: Barely. Where am I?", screen);
            Assert.Equal("portrait_survivor", Portrait("RightCharacter"));
            Assert.Null(Portrait("LeftCharacter"));

            screen = Play.Run("tap " + Popup + "Continue", "screen");
            Assert.Contains(Popup + "Description: Somewhere birds don't like strangers. Arm yourself.", screen);
            Assert.Equal("portrait_drone", Portrait("LeftCharacter"));
            // The third Continue closes the popup, and it is off the screen 0.6 s later.
            Assert.DoesNotContain("DialoguePopup", Play.Run("tap " + Popup + "Continue", "wait 0.6", "screen"));

            // Moving away and back in again must not start the dialogue a second time.
            player.engine.transform.position = away;
            Play.Run("frames 2");
            Goto(player, "CrashSite");
            Assert.DoesNotContain("DialoguePopup", Play.Run("wait 0.5", "screen"));
        }

        [Fact]
        public void TheDialogueLoadedAgainStepsOnceAndAnswersOnlyTheLastCaller()
        {
            Goto(World(), "CrashSite");
            Play.Run("wait 0.5");
            var popup = Object.FindObjectOfType<DialoguePopup>();
            var answers = new System.Collections.Generic.List<string>();
            // After two loads of the same data, one Continue must advance one line, to the
            // Survivor line, and Accept must reach only the second callback.
            popup.Load("", "", new System.Action<bool>(b => answers.Add("old")), popup.dialogueData, "", "");
            popup.Load("", "", new System.Action<bool>(b => answers.Add("new")), popup.dialogueData, "", "");
            Assert.Contains(Popup + "Title: Survivor", Play.Run("tap " + Popup + "Continue", "screen"));
            Play.Run("tap " + Popup + "Accept");
            Assert.Equal(new[] { "new" }, answers);
        }

        [Fact]
        public void TheQuestDroneSaysFollowMeInABubbleOverItThatGoesAfterItsTime()
        {
            var player = World();
            player.engine.transform.position = CombatTests.QuestBird.transform.position + new Vector3(2f, 0f, 0f);
            // Two hits of 10, each after the 0.6 s click rate, take the quest bird's 20 health to
            // zero.
            Play.Run("wait 0.6", "tap HUDCanvas/HUD/Attack", "wait 0.6", "tap HUDCanvas/HUD/Attack", "frames 1");
            Assert.Contains("HUDCanvas/Bubbles/DialogueBubble/Text: Follow me!", Session.Screen());
            var drone = Object.FindObjectOfType<QuestDrone>().GetComponent<BubbleListener>();
            var bubble = GameObject.Find("HUDCanvas/Bubbles/DialogueBubble").GetComponent<RectTransform>();
            var over = (Vector2) Camera.main.WorldToViewportPoint(drone.transform.position + drone.offset);
            // The bubble must be anchored within 0.01 of the viewport point above the drone,
            // offset by its offset field.
            Assert.True(Vector2.Distance(over, bubble.anchorMin) < 0.01f);
            Play.Run("wait 4.5");
            Assert.DoesNotContain("Follow me!", Session.Screen());
        }
    }
}
