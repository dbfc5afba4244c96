/*
 * Starts the Loading scene and checks its outdated-game alert: the text and button, the store link
 * that Accept opens, and that an alert loaded twice runs only the action from its last Load.
 */
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class LoadingTests
    {
        // The start shows the update notice, and its button opens the store.
        [Fact]
        public void StartShowsOutdatedNoticeAndGetNewVersionOpensStore()
        {
            Play.Start("Loading");
            var screen = Session.Screen();
            Assert.Contains("AlertPopup(Clone)/Root/Title: Your game is outdated", screen);
            Assert.Contains("AlertPopup(Clone)/Root/Accept/Label: Get new version", screen);
            Assert.Contains("[button] IntroCanvas/AlertPopup(Clone)/Root/Accept", screen);

            Play.Run("tap IntroCanvas/AlertPopup(Clone)/Root/Accept");

            Assert.StartsWith("market://details?id=", Application.LastOpenedUrl);
            Play.Run("wait 1");
            // One second after Accept, nothing is left on screen.
            Assert.Empty(Session.Screen());
        }

        [Fact]
        public void NoticeLoadedAgainRunsOnlyItsLastAction()
        {
            Play.Start("Loading");
            var runs = new System.Collections.Generic.List<string>();
            var popup = Object.FindObjectOfType<AlertPopup>();
            popup.Load("A", "", "OK", new System.Action(() => runs.Add("A")));
            // The second Load replaces the first callback, so one tap records B and never A.
            popup.Load("B", "", "OK", new System.Action(() => runs.Add("B")));
            Play.Run("tap IntroCanvas/AlertPopup(Clone)/Root/Accept");
            Assert.Equal(new[] { "B" }, runs);
        }
    }
}
