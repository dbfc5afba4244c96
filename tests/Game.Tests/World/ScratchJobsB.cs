using System.Linq;
using Game.Managers;
using Host;
using PixelCrushers.QuestMachine;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;
using static Game.Tests.WorldTests;

namespace Game.Tests
{
    public class ScratchJobsB
    {
        private readonly ITestOutputHelper _out;
        public ScratchJobsB(ITestOutputHelper o) { _out = o; }

        [Fact]
        public void Probe()
        {
            var player = World();
            var map = GameUIManager.Instance.miniMapCanvasRenderer;
            var t = typeof(MiniMapCanvasRenderer).GetField("_targetTransform", System.Reflection.BindingFlags.NonPublic|System.Reflection.BindingFlags.Instance);
            _out.WriteLine("target " + ((Transform)t.GetValue(map))?.name);
            var bird = CombatTests.QuestBird;
            Goto(player, bird.name, new Vector3(2,0,0));
            player.engine.transform.position = bird.transform.position + new Vector3(2,0,0);
            Play.Run("wait 0.6", "tap HUDCanvas/HUD/Attack", "wait 0.6", "tap HUDCanvas/HUD/Attack", "frames 1");
            _out.WriteLine("bird dead " + bird.isDead + " target " + ((Transform)t.GetValue(map))?.name);
            var drone = Object.FindObjectOfType<QuestDrone>();
            _out.WriteLine("drone " + drone.transform.position);
            _out.WriteLine(Session.Screen());
            player.engine.transform.position = new Vector3(-2, 0, -2);
            for (int i = 0; i < 30 && drone != null && drone.gameObject.activeSelf; i++) { Play.Run("wait 0.5"); _out.WriteLine("drone " + drone.transform.position + " " + QuestMachine.quests["Quest1"].nodeList[1].state); player.engine.transform.position = drone.transform.position + new Vector3(3,0,0); }
            _out.WriteLine("target " + ((Transform)t.GetValue(map))?.name + " " + QuestMachine.quests["Quest1"].nodeList[2].state);
            Goto(player, "QuestLoot1");
            Play.Run("wait 0.6", "tap HUDCanvas/HUD/Interaction", "wait 0.6");
            _out.WriteLine(Session.Screen());
            Play.Run("tap HUDCanvas/ChestPopup(Clone)/Root/TakeAll", "wait 0.6");
            _out.WriteLine(Session.Screen());
            _out.WriteLine("target " + ((Transform)t.GetValue(map))?.name + " " + QuestMachine.GetQuestState("Quest1") + QuestMachine.GetQuestState("Quest2"));
        }
    }
}
