/*
 * Drives the World scene through the interaction button and checks the popups it opens: a chest
 * holding a blueprint, and the build zone's building popup. Both tests start from World(), tap HUD
 * paths with Play.Run and then read Session.Screen(), whose lines have the form path: text. The
 * path constants below must therefore match the spawned popup hierarchy. The build test also
 * checks that the camera, the HUD alpha and the builder mode are handed over when the popup opens
 * and given back when it closes.
 */
using EasyBuildSystem.Scripts.Buildings.Enums.Builder;
using Game.Managers;
using Host;
using UnityEngine;
using Xunit;
using static Game.Tests.WorldPlayTests;
using static Game.Tests.WorldTests;

namespace Game.Tests
{
    // A chest's blueprint and building: popups opened by the interaction button.
    public class InteractionTests
    {
        /// <summary>
        /// Prefix of the chest popup's root. The (Clone) part comes from Unity naming instantiated
        /// prefabs, so every lookup built on it depends on the popup being spawned rather than
        /// placed.
        /// </summary>
        const string Chest = "HUDCanvas/ChestPopup(Clone)/Root/";
        const string Blueprint = "HUDCanvas/BlueprintPopup(Clone)/Root/";
        const string Build = "HUDCanvas/BuildPopup(Clone)/Root/";

        // A blueprint in a chest unlocks its recipe once, with a notice.
        [Fact]
        public void ChestBlueprintUnlocksItsRecipeWithANoticeAndAKnownOneGivesNothing()
        {
            var player = World();
            var chest = GameObject.Find("Chest").GetComponent<LootContainer>();
            // Removes every generated loot entry whose UI_Item has item id 32 before the chest is
            // opened.
            chest.generatedLoot.RemoveAll(item => item.GetComponent<UI_Item>().itemID == 32);
            // A required blueprint entry for item 20. Opening the chest should unlock the recipe
            // instead of giving the item, which the zero inventory count below confirms.
            chest.RequiredLoot.Add(new RequiredLoot { itemId = 20, isBlueprint = true });
            Interact(player, "Chest");
            var screen = Session.Screen();
            Assert.Contains(Blueprint + "Title: NEW BLUEPRINT", screen);
            Assert.Contains(Blueprint + "Blueprint/Title: Helmet", screen);
            Assert.Contains(Blueprint + "Blueprint/Description: Can be crafted on workbench", screen);
            Assert.Contains(Blueprint + "CraftMachine/Title: Workbench", screen);
            // The unlock adds item 20 to the workbench craft list and marks it as new, but puts
            // none of it in the inventory.
            Assert.Contains(player.workbenchCraftItems, item => item.itemID == 20);
            Assert.True(player.IsBlueprintNew(20));
            Assert.Equal(0, Inventory.GetInventoryItemAmount(20));
            // Accept closes the blueprint popup and Back closes the chest popup under it. The
            // one-second waits let each close finish before the screen is read.
            Play.Run("tap " + Blueprint + "Accept", "wait 1", "tap " + Chest + "Back", "wait 1");
            Assert.DoesNotContain("Popup(Clone)", Session.Screen());

            // The TakeLoot quest message took the chest away; set back, it opens with a known blueprint.
            chest.gameObject.SetActive(true);
            // The chest is reactivated and the same blueprint is added again. The player is moved
            // back to the origin and two frames run before the next interaction.
            chest.RequiredLoot.Add(new RequiredLoot { itemId = 20, isBlueprint = true });
            player.engine.transform.position = Vector3.zero;
            Play.Run("frames 2");
            Interact(player, "Chest");
            // Because the blueprint is already known, the ordinary chest popup with TakeAll opens
            // and no blueprint popup appears.
            Assert.Contains(Chest + "TakeAll", Session.Screen());
            Assert.DoesNotContain("BlueprintPopup", Session.Screen());
            // A single entry shows that the known blueprint was not added to the craft list a
            // second time.
            Assert.Single(player.workbenchCraftItems);
        }

        /// <summary>
        /// Opening the build zone points the follow camera at the grid's focus point, disables that
        /// camera and sets the HUD alpha to 0. Closing the popup must undo all three.
        /// </summary>
        [Fact]
        public void BuildPopupSelectsAPartPlacesItOnTheSocketTakesResourcesAndGivesTheCameraBack()
        {
            var player = World();
            var game = GameManager.Instance;
            var builder = GameUIManager.Instance.BuildConstructor;
            // Collects the Build messages sent while the test runs. heard.All later lists each one
            // as its message followed by its parameter.
            using var heard = new Heard("Build");
            // Five wood against a floor cost of four is enough for one floor and leaves too little
            // for a second.
            Give("Wood", 5);
            Interact(player, "BuildZone");
            Assert.Same(game.baseBuildingGrid.camFocusPoint, game.smoothFollowCamera.target);
            Assert.False(game.smoothFollowCamera.enabled);
            Assert.Equal(0f, GameUIManager.Instance.hudCanvasGroup.alpha);
            var screen = Session.Screen();
            foreach (var part in new[] { "Floor", "Pillar", "Wall", "Stair", "Trap" }) Assert.Contains(Build + "Items/Content/BuildingItem/Title: " + part, screen);

            // An item selects its part; Apply places it on the socket in view, whose NotifyQuestStep
            // (Build/Floor) sends its quest message, and takes its resources.
            Play.Run("tap " + Build + "Items/Content/BuildingItem", "frames 1");
            screen = Session.Screen();
            Assert.Contains(Build + "Tooltip/Title: Floor", screen);
            Assert.Contains(Build + "Tooltip/Description: A floor to build on", screen);
            // Condition reads held/needed, so 5/4 is five held against four required.
            Assert.Contains(Build + "Tooltip/Resources/Resource0/Condition: 5/4", screen);
            Assert.Equal("Floor", builder.SelectedPrefab.name);
            Assert.Equal(BuildMode.BUILD, builder.CurrentMode);
            Play.Run("tap " + Build + "Tooltip/Confirm/Apply", "frames 1");
            // The first child of buildingParent is the placed floor, and it sits exactly on
            // Socket1.
            Assert.Equal(GameObject.Find("BlueprintGrid/Socket1").transform.position, game.buildingParent.GetChild(0).position);
            Assert.Equal(new[] { "Build Floor" }, heard.All);
            Assert.Equal(BuildMode.None, builder.CurrentMode);
            // Matches the tooltip: 5 held minus 4 needed leaves 1.
            Assert.Equal(1, Inventory.GetInventoryItemAmount(1));
            Assert.Equal(1, Inventory.GetInventoryItemAmount(44));
            // Short of wood the apply button stays hidden.
            Play.Run("tap " + Build + "Items/Content/BuildingItem", "frames 1");
            // With 1 of the 4 needed, the tooltip still shows the cost, but the Apply button is
            // absent.
            Assert.Contains(Build + "Tooltip/Resources/Resource0/Condition: 1/4", Session.Screen());
            Assert.DoesNotContain(Build + "Tooltip/Confirm/Apply", Session.Screen());

            // Closing restores the camera target, re-enables the follow camera, sets the HUD alpha
            // back to 1, hides the grid and clears the build mode.
            Play.Run("tap " + Build + "Close", "wait 1");
            Assert.DoesNotContain("BuildPopup", Session.Screen());
            Assert.Same(player.engine.transform, game.smoothFollowCamera.target);
            Assert.True(game.smoothFollowCamera.enabled);
            Assert.Equal(1f, GameUIManager.Instance.hudCanvasGroup.alpha);
            Assert.False(game.baseBuildingGrid.gameObject.activeSelf);
            Assert.Equal(BuildMode.None, builder.CurrentMode);

            // The HUD's build-mode button opens the popup again in build mode, its items rebuilt from the pool.
            Play.Run("tap HUDCanvas/HUD/BuildMode", "wait 1");
            Assert.Contains(Build + "Items/Content/BuildingItem/Title: Trap", Session.Screen());
            Assert.Same(game.baseBuildingGrid.camFocusPoint, game.smoothFollowCamera.target);
            Assert.Equal(2f, game.smoothFollowCamera.distance);
            Play.Run("tap " + Build + "Close", "wait 1");
            Assert.Same(player.engine.transform, game.smoothFollowCamera.target);
            Assert.True(game.smoothFollowCamera.enabled);
        }
    }
}
