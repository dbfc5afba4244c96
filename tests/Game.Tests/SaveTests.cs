using Game.Managers;
using Xunit;

namespace Game.Tests
{
    // The save files in the data folder: nothing to read on a first start of the World.
    public class SaveTests
    {
        [Fact]
        public void FirstStartReadsNothing()
        {
            WorldTests.World();
            Assert.Null(GameSaveManager.Instance.GetSaveData("playerData"));
            Assert.Null(AnalyticsSaveManager.Instance.GetSaveData("sessionData"));
            Assert.Null(AppSaveManager.Instance.GetSaveData("videoData"));
            Assert.False(App.Instance.UserSettings.isShadowsOn);
        }
    }
}
