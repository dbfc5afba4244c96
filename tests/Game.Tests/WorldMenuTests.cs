using System.Linq;
using Game.Managers;
using Host;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using static Game.Tests.WorldPlayTests;
using static Game.Tests.WorldTests;

namespace Game.Tests
{
    // Jobs 7-8 and 10-14: the loot, craft and menu screens of the World scene.
    public class WorldMenuTests
    {
        private static void Interact(PlayerContainer player, string zone)
        {
            Goto(player, zone);
            Play.Run("wait 0.6", "tap HUDCanvas/HUD/Interaction", "wait 0.5");
        }

        [Fact]
        public void ChestShowsTheRolledLootTakesOneOrAllAndReportsTakeLoot()
        {
            var player = World();
            var chest = GameObject.Find("Chest").GetComponent<LootContainer>();
            var rolled = chest.generatedLoot.Select(i => i.GetComponent<UI_Item>()).Where(i => i.itemID != 32).ToList();
            Assert.NotEmpty(rolled);
            var taken = new System.Collections.Generic.List<string>();
            PixelCrushers.MessageSystem.AddListener(new Listener(taken), "TakeLoot", "Chest");

            Interact(player, "Chest");
            var popup = Object.FindObjectOfType<ChestPopup>();
            Assert.Equal(rolled.Count, popup.UiContainerItems.Count(s => s.Get() != null));
            Assert.Equal(new[] { "Chest" }, taken);

            var first = popup.UiContainerItems.First(s => s.Get() != null);
            var id = first.Get().itemID;
            var amount = first.Get().itemAmount;
            EventSystem.Drag(first.gameObject, popup.UiContainerDestinationItems[0].gameObject);
            Play.Run("frames 1");
            Assert.Null(first.Get());
            Assert.Equal(amount, Inventory.GetInventoryItemAmount(id));

            var total = rolled.Sum(i => i.itemAmount);
            Play.Run("tap HUDCanvas/ChestPopup(Clone)/Root/TakeAll", "wait 0.6");
            Assert.Equal(total, Inventory.GetInventoryItemAmount(1) + Inventory.GetInventoryItemAmount(3));
            Assert.Empty(chest.generatedLoot);
            Assert.True(popup == null);
        }

        private class Listener : PixelCrushers.IMessageHandler
        {
            private readonly System.Collections.Generic.List<string> _seen;
            public Listener(System.Collections.Generic.List<string> seen) { _seen = seen; }
            public void OnMessage(PixelCrushers.MessageArgs args) => _seen.Add(args.parameter);
        }

        [Fact]
        public void WorkbenchCraftsWhenTheResourcesAreThereAndWarnsWhenShort()
        {
            var player = World();
            player.workbenchCraftItems.Add(Inventory.FindItem(20));
            Give("Metal");
            Interact(player, "Workbench");
            const string root = "HUDCanvas/CraftPopup(Clone)/Root/";
            Play.Run("tap " + root + "Items/Content/CraftItem");
            var screen = Session.Screen();
            Assert.Contains(root + "Alert: Not enough resources", screen);
            Assert.Contains(root + "Resources/Resource0/Condition: 1/2", screen);
            Assert.DoesNotContain("[button] " + root + "CraftButton/Craft", screen);

            Give("Metal");
            Play.Run("tap " + root + "Items/Content/CraftItem");
            screen = Session.Screen();
            Assert.Contains(root + "Resources/Resource0/Condition: 2/2", screen);
            Assert.Contains("[button] " + root + "CraftButton/Craft", screen);
            Play.Run("tap " + root + "CraftButton/Craft", "wait 0.5");
            Assert.Equal(1, Inventory.GetInventoryItemAmount(20));
            Assert.Equal(0, Inventory.GetInventoryItemAmount(4));
            Assert.Contains("You crafted", Session.Screen());
        }
    }
}
