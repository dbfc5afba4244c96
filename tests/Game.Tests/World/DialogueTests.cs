using Host;
using PixelCrushers;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.WorldTests;

namespace Game.Tests
{
    // Job 20: the quest's dialogue at a DialogueListener, and dialogue bubbles.
    public class DialogueTests
    {
        private const string Popup = "HUDCanvas/DialoguePopup(Clone)/Root/";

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
            Assert.DoesNotContain("DialoguePopup", Play.Run("tap " + Popup + "Continue", "wait 0.6", "screen"));

            player.engine.transform.position = away;
            Play.Run("frames 2");
            Goto(player, "CrashSite");
            Assert.DoesNotContain("DialoguePopup", Play.Run("wait 0.5", "screen"));
        }

        [Fact]
        public void ABubbleShowsItsTextOverTheNamedListenerAndGoesAfterItsTime()
        {
            var player = World();
            var survivor = GameObject.Find("Survivor").GetComponent<BubbleListener>();
            player.engine.transform.position = survivor.transform.position + new Vector3(0f, 0f, -6f);
            Play.Run("wait 1");
            MessageSystem.SendMessage(null, "ApplyBubble", "Survivor", "Over here!");
            Play.Run("frames 1");
            Assert.Contains("HUDCanvas/Bubbles/DialogueBubble/Text: Over here!", Session.Screen());
            var bubble = GameObject.Find("HUDCanvas/Bubbles/DialogueBubble").GetComponent<RectTransform>();
            var over = (Vector2) Camera.main.WorldToViewportPoint(survivor.transform.position + survivor.offset);
            Assert.True(Vector2.Distance(over, bubble.anchorMin) < 0.01f);
            Play.Run("wait 4.5");
            Assert.DoesNotContain("Over here!", Session.Screen());
        }
    }
}
