/*
 * Walks the player through the World scene's zones and resources, then checks the interaction
 * type, mining type, target marker and inventory that result. Inventory, Give and Marker are
 * shared helpers that WorldMenuTests also imports, while World, Goto, Interact and Pos come from
 * WorldTests. To leave a zone, the player is moved back to the starting position and two frames
 * are run before the reset is checked.
 */
using System.Collections.Generic;
using System.Linq;
using Game.Managers;
using Host;
using PixelCrushers;
using UnityEngine;
using Xunit;
using static Game.Tests.WorldTests;

namespace Game.Tests
{
    // Zones and mining in the World scene.
    public class WorldPlayTests
    {
        /// <summary>
        /// Read from GameUIManager on each access, so it always returns the instance present at
        /// that moment.
        /// </summary>
        public static UI_Inventory Inventory => GameUIManager.Instance.UiInventory;

        /// <summary>
        /// Loads the named prefab from Resources/Items and passes a new copy to PickupItem, times
        /// over.
        /// </summary>
        internal static void Give(string item, int times = 1)
        {
            for (var i = 0; i < times; i++) Inventory.PickupItem(Object.Instantiate(Resources.Load<GameObject>("Items/" + item)));
        }

        /// <summary>
        /// The target marker counts as shown while its mesh renderer is enabled.
        /// </summary>
        public static bool Marker(PlayerContainer player) => player.targetRenderer.meshRenderer.enabled;

        [Fact]
        public void ZonesSetAndResetTheInteractionShowTheMarkerAndTheSackGivesItsItem()
        {
            var player = World();
            var away = Pos(player);
            // Entering each zone sets its interaction type and shows the marker. Going back to the
            // start and waiting two frames returns the type to None and hides the marker.
            foreach (var zone in new[] { ("Chest", EInteractionType.Loot), ("Workbench", EInteractionType.Craft), ("BuildZone", EInteractionType.Build) })
            {
                Goto(player, zone.Item1);
                Assert.Equal(zone.Item2, player.interactionType.Get());
                Assert.True(Marker(player));
                player.engine.transform.position = away;
                Play.Run("frames 2");
                Assert.Equal(EInteractionType.None, player.interactionType.Get());
                Assert.False(Marker(player));
            }

            Goto(player, "Tree");
            Assert.Equal(EMiningType.Axe, player.miningType.Get());
            Assert.Equal("Tree", player.mineableTarget.name);
            player.engine.transform.position = away;
            Play.Run("frames 2");
            Assert.Equal(EMiningType.None, player.miningType.Get());
            Assert.Null(player.mineableTarget);

            // MockZone shows the marker in green with the Hack type.
            Goto(player, "MockZone");
            Assert.True(Marker(player));
            Assert.Equal(Color.green, player.targetRenderer.meshRenderer.material.color);
            Assert.Equal(EInteractionType.Hack, player.interactionType.Get());

            Goto(player, "RepairZone");
            Assert.Contains("Repair function coming soon", Session.Screen());

            var sack = GameObject.Find("Sack");
            // Walking into the sack picks up its one Wood (id 1). The sack is then destroyed or
            // inactive.
            Goto(player, "Sack");
            Play.Run("frames 1");
            Assert.Equal(1, Inventory.GetInventoryItemAmount(1));
            Assert.True(sack == null || !sack.activeInHierarchy);
        }

        [Fact]
        public void MiningNeedsTheToolWearsItAddsTheLootAndTheResourceGoes()
        {
            var player = World();
            // Without an axe, the interaction only shows the hint and gives no Wood.
            Interact(player, "Tree");
            Assert.Contains("Need an Axe", Session.Screen());
            Assert.Equal(0, Inventory.GetInventoryItemAmount(1));

            Give("Axe");
            // The given axe becomes the equipped tool. Each hit adds 2 Wood and takes 1
            // durability, 20 to 19.
            Play.Run("wait 1", "tap HUDCanvas/HUD/Interaction", "wait 0.3");
            var axe = player.equipmentHandler.equipmentUiItem;
            Assert.Equal(2, axe.itemID);
            Assert.Equal(19, axe.durability);
            Assert.Equal(2, Inventory.GetInventoryItemAmount(1));
            Assert.Contains("+2 Wood", Session.Screen());

            // The click rate drops a second tap within half a second.
            Play.Run("tap HUDCanvas/HUD/Interaction");
            Assert.Equal(2, Inventory.GetInventoryItemAmount(1));
            // Two more hits, each after a 0.6 s wait, bring Wood to 6 and durability to 17. The
            // third hit removes the Tree.
            Play.Run("wait 0.6", "tap HUDCanvas/HUD/Interaction", "wait 0.6", "tap HUDCanvas/HUD/Interaction", "frames 2");
            Assert.Equal(6, Inventory.GetInventoryItemAmount(1));
            Assert.Equal(17, axe.durability);
            Assert.Null(GameObject.Find("Tree"));
            Assert.Equal(EMiningType.None, player.miningType.Get());

            Goto(player, "Bush");
            // Three spaced hits on the Bush give 3 Berries (id 10) and remove it.
            for (var i = 0; i < 3; i++) Play.Run("wait 0.6", "tap HUDCanvas/HUD/Interaction");
            Play.Run("frames 2");
            Assert.Equal(3, Inventory.GetInventoryItemAmount(10));
            Assert.Null(GameObject.Find("Bush"));

            // The Rock takes the Pick (id 35) and gives Stone (id 3).
            Interact(player, "Rock");
            Assert.Contains("Need an Pick", Session.Screen());
            Give("Pick");
            for (var i = 0; i < 3; i++) Play.Run("wait 0.6", "tap HUDCanvas/HUD/Interaction");
            Play.Run("frames 2");
            Assert.Equal(35, player.equipmentHandler.equipmentUiItem.itemID);
            Assert.Equal(6, Inventory.GetInventoryItemAmount(3));
            Assert.Null(GameObject.Find("Rock"));

            // An even drop chance still gives the tool's share on a success: 4 at 0.5 gives 2.
            var even = new Loot { dropAmount = 4, dropChance = 50 };
            // The chance can fail, so the roll is tried 20 times, and only one of them needs to
            // give 2.
            Assert.Contains(2, Enumerable.Range(0, 20).Select(_ => even.CalculateSpawnAmount(0.5f)));
        }
    }
}
