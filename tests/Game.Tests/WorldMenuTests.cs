/*
 * Plays the World scene's chest, workbench, main menu, inventory, craft, journal and options
 * screens through taps, drags and waits. It checks the results through the inventory, the player
 * and the text dump from Session.Screen(). Each test begins with World(), and it borrows Give,
 * Interact, Goto and Pos from WorldTests and WorldPlayTests through static imports. Screen lines
 * read as path: text, and a control that can be tapped is prefixed with [button], so several
 * asserts check whether a control is offered at all. Waits after taps let popups and panels finish
 * animating before the next step reads them.
 */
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
    // The loot, craft and menu screens of the World scene.
    public class WorldMenuTests
    {
        [Fact]
        public void ChestShowsTheRolledLootTakesOneOrAllAndReportsTakeLoot()
        {
            // Three passes, each picking Wood (2), Stone (2) or a Blueprint (1) from the chest's table.
            Random.InitState(11);
            var player = World();
            var chest = GameObject.Find("Chest").GetComponent<LootContainer>();
            Assert.All(chest.generatedLoot, i => Assert.Contains(i.GetComponent<UI_Item>().itemID, new[] { 1, 3, 32 }));
            Assert.InRange(chest.generatedLoot.Count, 3, 6);
            // rolled keeps the loot that is not a blueprint (id 32). The popup should show these
            // items plus the required Metal, hence rolled.Count + 1. Blueprint entries take no
            // slot.
            var rolled = chest.generatedLoot.Select(i => i.GetComponent<UI_Item>()).Where(i => i.itemID != 32).ToList();
            Assert.NotEmpty(rolled);
            // A required Metal, and a blueprint whose every recipe is known already.
            chest.RequiredLoot.Add(new RequiredLoot { itemId = 4 });
            chest.generatedLoot.Add(Object.Instantiate(Resources.Load<GameObject>("Items/Blueprint")));
            player.handCraftItems.AddRange(Inventory.AllItems.allItems.Select(i => i.GetComponent<UI_Item>()));
            // Heard collects TakeLoot messages until the using scope ends. Each entry is the
            // message and its parameter, as in TakeLoot Chest.
            using var heard = new Heard("TakeLoot");

            Interact(player, "Chest");
            var popup = Object.FindObjectOfType<ChestPopup>();
            Assert.Equal(rolled.Count + 1, popup.UiContainerItems.Count(s => s.Get() != null));
            Assert.Equal(new[] { "TakeLoot Chest" }, heard.All);

            var first = popup.UiContainerItems.First(s => s.Get() != null);
            var id = first.Get().itemID;
            var amount = first.Get().itemAmount;
            // Dragging the first filled slot onto the first destination slot moves its whole stack
            // into the inventory after a frame.
            EventSystem.Drag(first.gameObject, popup.UiContainerDestinationItems[0].gameObject);
            Play.Run("frames 1");
            Assert.Null(first.Get());
            Assert.Equal(amount, Inventory.GetInventoryItemAmount(id));

            // The dragged stack is already in the inventory, so after TakeAll, Wood plus Stone
            // there should equal the sum of all rolled amounts.
            var total = rolled.Sum(i => i.itemAmount);
            // TakeAll empties generatedLoot and closes the popup, after which Unity's == reports
            // it as null.
            Play.Run("tap HUDCanvas/ChestPopup(Clone)/Root/TakeAll", "wait 0.6");
            Assert.Equal(total, Inventory.GetInventoryItemAmount(1) + Inventory.GetInventoryItemAmount(3));
            // The required Metal is taken too, and the blueprint does not become an item.
            Assert.Equal(1, Inventory.GetInventoryItemAmount(4));
            Assert.Equal(0, Inventory.GetInventoryItemAmount(32));
            Assert.Empty(chest.generatedLoot);
            Assert.True(popup == null);
        }

        [Fact]
        public void AChestWhoseTakeLootAnotherSentFirstSendsNone()
        {
            // Named apart from its parameter, so the TakeLoot does not hide it.
            var player = World();
            GameObject.Find("Chest").name = "Crate";
            // A TakeLoot with the parameter Chest is sent before the interaction. The chest, now
            // called Crate, then sends none of its own, yet its popup still opens.
            PixelCrushers.MessageSystem.SendMessage(null, "TakeLoot", "Chest");
            // Heard is created after the early message, so it hears only what the interaction
            // sends.
            using var heard = new Heard("TakeLoot");
            Interact(player, "Crate");
            Assert.NotNull(Object.FindObjectOfType<ChestPopup>());
            Assert.Empty(heard.All);
        }

        [Fact]
        public void WorkbenchCraftsWhenTheResourcesAreThereAndWarnsWhenShort()
        {
            var player = World();
            // Item 20 becomes a workbench recipe needing 2 Metal (id 4). One Give leaves it at
            // 1/2.
            player.workbenchCraftItems.Add(Inventory.FindItem(20));
            Give("Metal");
            Interact(player, "Workbench");
            const string root = "HUDCanvas/CraftPopup(Clone)/Root/";
            // With one Metal, selecting the recipe shows the shortage alert and no tappable Craft
            // button.
            Play.Run("tap " + root + "Items/Content/CraftItem");
            var screen = Session.Screen();
            Assert.Contains(root + "Alert: Not enough resources", screen);
            Assert.Contains(root + "Resources/Resource0/Condition: 1/2", screen);
            Assert.DoesNotContain("[button] " + root + "CraftButton/Craft", screen);

            // A second Metal gives 2/2 and the Craft button appears. Crafting spends both, leaving
            // Metal at 0, and adds one item 20.
            Give("Metal");
            Play.Run("tap " + root + "Items/Content/CraftItem");
            screen = Session.Screen();
            Assert.Contains(root + "Resources/Resource0/Condition: 2/2", screen);
            Assert.Contains("[button] " + root + "CraftButton/Craft", screen);
            Play.Run("tap " + root + "CraftButton/Craft", "wait 0.5");
            Assert.Equal(1, Inventory.GetInventoryItemAmount(20));
            Assert.Equal(0, Inventory.GetInventoryItemAmount(4));
            Assert.Contains("You crafted", Session.Screen());

            // OK closes the alert and brings the craft popup back for a second craft.
            Play.Run("tap HUDCanvas/AlertPopup(Clone)/Root/Accept", "wait 1");
            Assert.DoesNotContain("You crafted", Session.Screen());
            // Two more Metal pay for the second craft, bringing item 20 to 2.
            Give("Metal", 2);
            Play.Run("tap " + root + "Items/Content/CraftItem", "tap " + root + "CraftButton/Craft", "wait 0.5");
            Assert.Equal(2, Inventory.GetInventoryItemAmount(20));
        }

        /// <summary>
        /// Path prefix of the main menu panel under Canvas. Its tab buttons sit under Tabs.
        /// </summary>
        private const string Menu = "Canvas/MetaGameRootPanel(Clone)/";

        /// <summary>
        /// Waits out earlier animations, opens the menu from the HUD Inventory button, optionally
        /// switches to the named tab, and returns the screen as it is after the waits.
        /// </summary>
        private static string OpenMenu(string tab = null)
        {
            Play.Run("wait 0.6", "tap HUDCanvas/HUD/Inventory", "wait 1");
            if (tab != null) Play.Run("tap " + Menu + "Tabs/" + tab, "wait 1");
            return Session.Screen();
        }

        [Fact]
        public void MenuOpensOnInventorySwitchesTabsClosesAndMarksNews()
        {
            var player = World();
            // A new mark shows as the ico_notification sprite. Journal starts with one, and
            // AddNewBlueprintID(20) gives Craft one.
            var notification = GameObject.Find(Menu + "Tabs/Journal/Notification").GetComponent<UnityEngine.UI.Image>();
            Assert.Equal("ico_notification", notification.sprite.name);
            player.AddNewBlueprintID(20);
            Assert.Equal("ico_notification", GameObject.Find(Menu + "Tabs/Craft/Notification").GetComponent<UnityEngine.UI.Image>().sprite.name);

            var screen = OpenMenu();
            Assert.Contains(Menu + "Title: Inventory", screen);
            Assert.Contains("InventoryPanel(Clone)/Root/Delete/Label: Delete", screen);
            // While the menu is open, the player's PlayerInput is disabled. Back enables it again.
            Assert.False(player.engine.GetComponent<PlayerInput>().enabled);
            Play.Run("tap " + Menu + "Tabs/Craft", "wait 1");
            screen = Session.Screen();
            Assert.Contains(Menu + "Title: Craft", screen);
            Assert.Contains("CraftPanel(Clone)/Root/ItemInfo/Title: Axe", screen);
            // Each tab switch replaces the previous panel, so the old panel's controls are gone
            // from the screen.
            Assert.DoesNotContain("InventoryPanel(Clone)/Root/Delete", screen);
            Play.Run("tap " + Menu + "Tabs/Journal", "wait 1");
            screen = Session.Screen();
            Assert.Contains("JournalPanel(Clone)/Root/Quests/Title: Quests", screen);
            Assert.DoesNotContain("CraftPanel(Clone)/Root/ItemInfo", screen);

            Play.Run("tap " + Menu + "Back", "wait 1");
            screen = Session.Screen();
            Assert.DoesNotContain("MetaGameRootPanel", screen);
            Assert.DoesNotContain("JournalPanel(Clone)/Root", screen);
            Assert.True(player.engine.GetComponent<PlayerInput>().enabled);
        }

        [Fact]
        public void InventoryShowsInfoUsesConsumablesDropsToASackAndEquips()
        {
            var player = World();
            Give("Berries", 2);
            Give("Helmet");
            // Hunger starts at 50. Eating one Berries (id 10) raises it to 70, and the needs panel
            // follows.
            player.hunger.Set(50f);
            OpenMenu();
            const string panel = "Canvas/InventoryPanel(Clone)/Root/";
            Assert.Contains(panel + "Needs/Hunger/Value: 50%", Session.Screen());
            // The first inventory row holds the Berries. As a consumable, it offers a Use button.
            Play.Run("tap " + panel + "Inventory/Content/InventoryItem");
            var screen = Session.Screen();
            Assert.Contains(panel + "ItemInfo/Title: Berries", screen);
            Assert.Contains("[button] " + panel + "Use", screen);

            Play.Run("tap " + panel + "Use");
            Assert.Equal(70f, player.hunger.Get());
            Assert.Equal(1, Inventory.GetInventoryItemAmount(10));
            Assert.Contains(panel + "Needs/Hunger/Value: 70%", Session.Screen());

            // Delete drops the remaining Berries into the world. Exactly one sack should hold
            // them, two units along the player's forward direction.
            Play.Run("tap " + panel + "Delete", "frames 1");
            Assert.Equal(0, Inventory.GetInventoryItemAmount(10));
            var sack = Object.FindObjectsOfType<SackZoneHandler>().Single(s => s.nestedItem != null && s.nestedItem.GetComponent<UI_Item>().itemID == 10);
            // The sack lies ahead of the player.
            Assert.Equal(Pos(player) + player.engine.transform.forward * 2f, sack.transform.position);

            var equipped = new System.Collections.Generic.List<UI_Item>();
            // The handler is attached only around the drag, so it records just this equipment
            // change.
            EventManager.OnChanged_EquipmentUiSlot += equipped.Add;
            var helmet = Inventory.Slots.First(s => s.Item != null && s.Item.itemID == 20);
            // Dragging the helmet (id 20) to Head takes it out of the inventory, puts it in the
            // slot and shows the Helmet model. Dragging it back undoes all three.
            EventSystem.Drag(helmet.gameObject, GameObject.Find(panel + "Equipment/Head"));
            Play.Run("frames 1");
            EventManager.OnChanged_EquipmentUiSlot -= equipped.Add;
            Assert.Equal(0, Inventory.GetInventoryItemAmount(20));
            Assert.Equal(20, GameObject.Find(panel + "Equipment/Head").GetComponentInChildren<UI_Item>().itemID);
            Assert.Contains(equipped, i => i != null && i.itemID == 20);
            Assert.True(player.engine.transform.Find("Model/Helmet").gameObject.activeSelf);
            EventSystem.Drag(GameObject.Find(panel + "Equipment/Head"), helmet.gameObject);
            Play.Run("frames 1");
            Assert.Equal(1, Inventory.GetInventoryItemAmount(20));
            Assert.False(player.engine.transform.Find("Model/Helmet").gameObject.activeSelf);

            // An axe taken off the hands no longer mines.
            Give("Axe");
            // The axe is id 2. In the Hands slot it gives the Axe mining type.
            var axe = Inventory.Slots.First(s => s.Item != null && s.Item.itemID == 2);
            EventSystem.Drag(axe.gameObject, GameObject.Find(panel + "Equipment/Hands"));
            Play.Run("frames 1");
            Assert.Equal(EMiningType.Axe, player.equipmentHandler.CheckMiningAvailableType());
            EventSystem.Drag(GameObject.Find(panel + "Equipment/Hands"), axe.gameObject);
            Play.Run("frames 1");
            Assert.Equal(EMiningType.None, player.equipmentHandler.CheckMiningAvailableType());
        }

        [Fact]
        public void CraftTabCraftsByHandAndClearsTheNewBlueprintMark()
        {
            // The battle drone's corpse holds the rope's blueprint, a hand recipe.
            var player = World();
            // Exactly one drone is expected. 50 damage leaves a lootable corpse, and the player is
            // moved onto it.
            var drone = Object.FindObjectsOfType<BattleDrone>().Single();
            drone.DamageHandler.TakeDamage(50f);
            player.engine.transform.position = drone.transform.position;
            Play.Run("frames 2", "wait 0.6", "tap HUDCanvas/HUD/Interaction", "wait 0.5");
            const string blueprint = "HUDCanvas/BlueprintPopup(Clone)/Root/";
            var screen = Session.Screen();
            Assert.Contains(blueprint + "Blueprint/Title: Rope", screen);
            Assert.Contains(blueprint + "Blueprint/Description: Can be crafted in inventory", screen);
            // Once accepted, the notice is not pushed again when options over the loot close.
            Play.Run("tap " + blueprint + "Accept", "wait 1", "tap HUDCanvas/HUD/Options", "wait 0.5", "tap HUDCanvas/OptionsMenuPopup(Clone)/Root/Resume", "wait 1");
            // Once options close, only the chest popup should still be open.
            Assert.Equal(1, Game.UI.UIManager.Instance.PopupNavigationController.OpenedViewAmount);
            Play.Run("tap HUDCanvas/ChestPopup(Clone)/Root/Back");
            // Three Wood cover the rope recipe. Crafting spends all three, leaving Wood (id 1) at
            // 0, and adds one Rope (id 13).
            Give("Wood", 3);
            OpenMenu("Craft");
            Assert.Equal("ico_notification", GameObject.Find(Menu + "Tabs/Craft/Notification").GetComponent<UnityEngine.UI.Image>().sprite.name);
            const string panel = "Canvas/CraftPanel(Clone)/Root/";
            var items = GameObject.Find(panel + "Items/Content").GetComponentsInChildren<UICraftItem>();
            var rope = items.First(i => i.UIItem != null && i.UIItem.itemID == 13);
            Assert.Equal("ico_notification", rope.transform.Find("Notification").GetComponent<UnityEngine.UI.Image>().sprite.name);
            // Tapping the rope row clears its new-blueprint flag and swaps its mark to the
            // fully_transparent sprite.
            EventSystem.Tap(rope.gameObject);
            Play.Run("frames 1");
            Assert.False(player.IsBlueprintNew(13));
            Assert.Equal("fully_transparent", rope.transform.Find("Notification").GetComponent<UnityEngine.UI.Image>().sprite.name);
            Assert.Contains(panel + "ItemInfo/Title: Rope", Session.Screen());
            Play.Run("tap " + panel + "CraftButton/Craft", "wait 0.5");
            Assert.Equal(1, Inventory.GetInventoryItemAmount(13));
            Assert.Equal(0, Inventory.GetInventoryItemAmount(1));
        }

        [Fact]
        public void JournalListsTheGiversQuestsWithObjectivesAndClearsTheNewMark()
        {
            World();
            // Quest1 starts with a new node and shows the state new. After its button is tapped,
            // the flag is cleared and the state reads progress.
            Assert.True(GameManager.Instance.HasNewNodeByQuestID("Quest1"));
            var screen = OpenMenu("Journal");
            const string panel = "Canvas/JournalPanel(Clone)/Root/";
            Assert.Contains(panel + "Quests/Content/QuestStatusButton/Title: After the crash", screen);
            Assert.Contains(panel + "Quests/Content/QuestStatusButton/State: new", screen);
            Assert.Contains(panel + "Objectives/Content/ObjectiveStatus/Title: Kill the bird", screen);
            Assert.Contains(panel + "Description/Text: Deal with the bird", screen);
            Play.Run("tap " + panel + "Quests/Content/QuestStatusButton", "frames 1");
            Assert.False(GameManager.Instance.HasNewNodeByQuestID("Quest1"));
            Assert.Contains(panel + "Quests/Content/QuestStatusButton/State: progress", Session.Screen());
        }

        [Fact]
        public void JournalDrawsAsManyRowsAsItHoldsWhenThereAreMoreQuestsAndObjectives()
        {
            World();
            var quest = PixelCrushers.QuestMachine.QuestMachine.quests["Quest1"];
            // Twenty more copies of Quest1 go to the startup giver, and node 2 is appended twenty
            // times, so both lists grow well past their starting size.
            for (var i = 0; i < 20; i++)
            {
                GameManager.Instance.startupQuestGiver.questList.Add(quest);
                quest.nodeList.Add(quest.nodeList[2]);
            }

            var screen = OpenMenu("Journal");
            Assert.Contains("Canvas/JournalPanel(Clone)/Root/Description/Text: Deal with the bird", screen);
            // Split gives one more part than there are matches, so 21 parts mean 20 matching quest
            // rows.
            Assert.Equal(21, screen.Split("QuestStatusButton/Title: After the crash").Length);
        }

        [Fact]
        public void OptionsKeepTheTogglesInTheUserSettingsApplyShadowsAndResumeCloses()
        {
            World();
            Play.Run("wait 0.6", "tap HUDCanvas/HUD/Options", "wait 0.5");
            const string popup = "HUDCanvas/OptionsMenuPopup(Clone)/Root/";
            // Each toggle writes straight to App.Instance.UserSettings. With shadows on,
            // QualitySettings.shadows becomes HardOnly, and a second tap sets Disable.
            Play.Run("tap " + popup + "Shadows", "tap " + popup + "PostEffect");
            Assert.True(App.Instance.UserSettings.isShadowsOn);
            Assert.True(App.Instance.UserSettings.isPostProcessingOn);
            Assert.Equal(ShadowQuality.HardOnly, QualitySettings.shadows);
            Play.Run("tap " + popup + "Shadows");
            Assert.Equal(ShadowQuality.Disable, QualitySettings.shadows);
            Play.Run("tap " + popup + "Resume", "wait 0.6");
            Assert.DoesNotContain("OptionsMenuPopup", Session.Screen());
        }
    }
}
