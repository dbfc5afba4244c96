using System.IO;
using Game.Managers;
using Xunit;

namespace Game.Tests
{
    // The save files beside the data folder: nothing to read on a first start of the World, and the
    // app settings written on pause (not on resume) come back on the next start.
    public class SaveTests
    {
        [Fact]
        public void FirstStartReadsNothingAndAppSettingsRoundTripThroughPause()
        {
            WorldTests.World();
            Assert.Null(GameSaveManager.Instance.GetSaveData("playerData"));
            Assert.Null(AnalyticsSaveManager.Instance.GetSaveData("sessionData"));
            Assert.Null(AppSaveManager.Instance.GetSaveData("videoData"));
            Assert.False(App.Instance.UserSettings.isShadowsOn);

            App.Instance.UserSettings.isShadowsOn = true;
            Play.Run("resume");
            Assert.False(File.Exists(Play.DataDir + "_app.data"));
            Play.Run("pause");
            Assert.True(File.Exists(Play.DataDir + "_app.data"));

            WorldTests.World(keepData: true);
            Assert.True(App.Instance.UserSettings.isShadowsOn);
            Assert.False(App.Instance.UserSettings.isPostProcessingOn);
            Assert.Equal(true, AppSaveManager.Instance.GetSaveData("videoData")["isShadowsOn"]);
        }
    }
}
