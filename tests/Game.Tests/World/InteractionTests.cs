using System.Linq;
using Game.Managers;
using Host;
using UnityEngine;
using Xunit;
using static Game.Tests.WorldPlayTests;
using static Game.Tests.WorldTests;

namespace Game.Tests
{
    // Jobs 7-9: the loot, workbench and build popups opened by the interaction button.
    public class InteractionTests
    {
        const string Chest = "HUDCanvas/ChestPopup(Clone)/Root/";
        const string Craft = "HUDCanvas/CraftPopup(Clone)/Root/";

        static void Interact(PlayerContainer player, string zone)
        {
            Goto(player, zone);
            Play.Run("wait 0.6", "tap HUDCanvas/HUD/Interaction", "wait 1");
        }

        [Fact]
        public void ChestShowsItsLootTakesOneOrAllUnlocksABlueprintAndSendsTakeLoot()
        {
            var player = World();
            var chest = GameObject.Find("Chest").GetComponent<LootContainer>();
            chest.RequiredLoot.Add(new RequiredLoot { itemId = 20, isBlueprint = true });
            var loot = chest.generatedLoot.Select(item => item.GetComponent<UI_Item>()).Where(item => item.itemID != 32).ToList();
            var counts = loot.GroupBy(item => item.itemID).ToDictionary(g => g.Key, g => g.Sum(item => item.itemAmount));
            Interact(player, "Chest");

            var screen = Session.Screen();
            Assert.Contains(Chest + "Container/Content/ContainerSlot/" + loot[0].name, screen);
            Assert.Equal(loot, chest.UiContainer.containerSlots.Where(item => item != null).Select(item => item.GetComponent<UI_Item>()));
            Assert.Contains("NEW BLUEPRINT", screen);
            Assert.Contains("BlueprintPopup(Clone)/Root/Blueprint/Title: Helmet", screen);
            Assert.Contains(player.workbenchCraftItems, item => item.itemID == 20);
            Assert.True(player.IsBlueprintNew(20));
            // The chest's quest handler sent TakeLoot "Chest": the quest loot goes, the interaction resets.
            Assert.False(chest.gameObject.activeSelf);
            Assert.Equal(EInteractionType.None, player.interactionType.Get());

            Play.Run("tap HUDCanvas/BlueprintPopup(Clone)/Root/Accept", "wait 1",
                "drag " + Chest + "Container/Content/ContainerSlot " + Chest + "Inventory/Content/ContainerDestinationItem[2]", "frames 1");
            Assert.Equal(loot[0].itemAmount, Inventory.GetInventoryItemAmount(loot[0].itemID));
            Assert.Same(loot[0], Inventory.SlotById(2).Item);
            Play.Run("tap " + Chest + "TakeAll", "wait 1");
            foreach (var count in counts) Assert.Equal(count.Value, Inventory.GetInventoryItemAmount(count.Key));
            Assert.DoesNotContain("ChestPopup", Session.Screen());
        }

        [Fact]
        public void WorkbenchListsItsRecipesCraftsWithResourcesAndAlertsWhenShort()
        {
            var player = World();
            player.workbenchCraftItems.Add(Inventory.FindItem(20));
            Give("Metal", 3);
            Interact(player, "Workbench");
            Play.Run("tap " + Craft + "Items/Content/CraftItem", "frames 1");
            var screen = Session.Screen();
            Assert.Contains(Craft + "ItemInfo/Title: Helmet", screen);
            Assert.Contains(Craft + "Resources/Resource0/Condition: 3/2", screen);
            Assert.DoesNotContain(Craft + "Resources/Resource1", screen);
            Assert.Contains("[button] " + Craft + "CraftButton/Craft", screen);
            Assert.DoesNotContain("Not enough resources", screen);

            Play.Run("tap " + Craft + "CraftButton/Craft", "wait 1");
            Assert.Equal(1, Inventory.GetInventoryItemAmount(20));
            Assert.Equal(1, Inventory.GetInventoryItemAmount(4));
            Assert.Contains("AlertPopup(Clone)/Root/Description: You crafted => Helmet", Session.Screen());
            // The alert covers the popup, which is left showing the spent resources and the alert label.
            var root = Object.FindObjectOfType<CraftPopup>().transform.Find("Root");
            Assert.Equal("1/2", root.Find("Resources/Resource0/Condition").GetComponent<UnityEngine.UI.Text>().text);
            Assert.True(root.Find("Alert").gameObject.activeSelf);
            Assert.False(root.Find("CraftButton").gameObject.activeSelf);
        }
    }
}
