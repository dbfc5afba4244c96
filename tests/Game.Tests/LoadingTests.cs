using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class LoadingTests
    {
        // Job 1: the start shows the update notice, and its button opens the store.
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
            Assert.Empty(Session.Screen());
        }
    }
}
