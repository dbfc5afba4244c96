/*
 * Drives the World scene with Play.Run commands and checks health, animator flags, equipment and
 * what a death leaves behind. The player is placed at fixed offsets from an enemy. QuestBird finds
 * the enemy whose death parameter is QuestBirdSpawn1. Near looks under the loot containers' parent
 * for what lies at a death spot. A tap with no wait before it must do nothing, because attacks are
 * limited to a click rate. The second test seeds the random generator first, so the wandering and
 * the loot repeat on every run.
 */
using System.Linq;
using Game.Managers;
using Garmerel.Utils.Optimizations;
using Host;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using static Game.Tests.WorldPlayTests;
using static Game.Tests.WorldTests;

namespace Game.Tests
{
    // The attack button, and the birds' and drones' goal-driven AI.
    public class CombatTests
    {
        /// <summary>
        /// First throws if no enemy has that death parameter; the dialogue tests use this to find
        /// the same bird.
        /// </summary>
        public static Enemy QuestBird => Object.FindObjectsOfType<Enemy>().First(e => e.OnDeathQuestParameter == "QuestBirdSpawn1");

        private static Animator Animator(PlayerContainer player) => player.animationHandler.GetComponentInChildren<Animator>();

        [Fact]
        public void AttackHitsTheNearEnemyForTenWithinTheClickRateAndPlaysTheHeldEquipmentsAnimation()
        {
            var player = World();
            var bird = QuestBird;
            bird.enabled = false;
            // From the start position the tap plays the melee animation but the bird keeps 20
            // health, so a swing only lands within reach.
            Play.Run("wait 0.6", "tap HUDCanvas/HUD/Attack");
            Assert.True(Animator(player).GetBool("Melee"));
            Assert.Equal(20f, bird.health.Get());

            // Two units along x is within reach: one hit takes 20 to 10.
            player.engine.transform.position = bird.transform.position + new Vector3(2f, 0f, 0f);
            Play.Run("wait 0.6", "tap HUDCanvas/HUD/Attack");
            Assert.Equal(10f, bird.health.Get());
            // This tap has no 0.6 s wait before it, so it falls inside the click rate and does no
            // damage.
            Play.Run("tap HUDCanvas/HUD/Attack");
            Assert.Equal(10f, bird.health.Get());

            // A spear moved to the hands slot makes the attack a shot.
            Give("Spear");
            Play.Run("tap HUDCanvas/HUD/Inventory", "wait 1");
            var spear = Inventory.Slots.First(s => s.Item != null && s.Item.itemID == 18);
            // Drags the spear's slot onto the Hands equipment slot, then Back closes the panel.
            EventSystem.Drag(spear.gameObject, GameObject.Find("Canvas/InventoryPanel(Clone)/Root/Equipment/Hands"));
            Play.Run("frames 1", "tap Canvas/MetaGameRootPanel(Clone)/Back", "wait 1");
            Assert.Equal(EEquipmentType.Weapon, player.equipmentHandler.EquipmentType);
            Assert.False(Animator(player).GetBool("Shoot"));
            Play.Run("tap HUDCanvas/HUD/Attack");
            Assert.True(Animator(player).GetBool("Shoot"));
            // The shot takes the remaining 10 and kills the bird, so a ranged hit does at least
            // 10.
            Assert.Equal(0f, bird.health.Get());
            Assert.True(bird.isDead);

            // Mining with the spear held hides it while the axe is out.
            Give("Axe");
            Interact(player, "Tree");
            Assert.Equal(EMiningType.Axe, player.equipmentHandler.CheckMiningAvailableType());
            // Play.Get reads the private holder by reflection; its first child, the held weapon,
            // must be inactive while the axe is out.
            Assert.False(((Transform) Play.Get(player.equipmentHandler, "_weaponHolder")).GetChild(0).gameObject.activeSelf);
        }

        private static SpriteRenderer Icon(Enemy enemy) => enemy.transform.Find("MinimapIcon").GetComponent<SpriteRenderer>();

        /// <summary>
        /// Returns null when nothing under the loot containers' parent is within 0.01 units of the
        /// position.
        /// </summary>
        private static T Near<T>(Vector3 position) where T : Component =>
            GameManager.Instance.lootContainersParent.GetComponentsInChildren<T>().FirstOrDefault(c => Vector3.Distance(c.transform.position, position) < 0.01f);

        [Fact]
        public void EnemiesWanderCloseInHitOnTheirCooldownAndOnDeathLeaveCorpsesAndTheirQuestMessage()
        {
            Random.InitState(7);
            var player = World();
            var game = GameManager.Instance;
            var wanderer = Object.FindObjectsOfType<Bird>().Single();
            var drone = Object.FindObjectsOfType<BattleDrone>().Single();
            player.engine.transform.position = drone.transform.position + new Vector3(6f, 0f, 0f);
            // Steps three frames at a time, up to 300 frames, and stops at the first hit, so the
            // waits below time the cooldown from that hit.
            for (var i = 0; i < 100 && player.health.Get() == 100f; i++) Play.Run("frames 3");
            Assert.True(Vector3.Distance(drone.transform.position, Pos(player)) <= 1.01f);
            Assert.Equal(90f, player.health.Get());
            // There is no second hit by 0.8 s but there is one by 1.1 s (100, then 90, then 80),
            // so the drone's cooldown lies between those times.
            Play.Run("wait 0.8");
            Assert.Equal(90f, player.health.Get());
            Play.Run("wait 0.3");
            Assert.Equal(80f, player.health.Get());
            Assert.True(Vector3.Distance(wanderer.transform.position, game.birds.GetChild(0).position) > 0.5f);

            var bar = drone.CanvasBar.HealthBar.backgroundTransform;
            Assert.Equal((Vector2) Camera.main.WorldToViewportPoint(drone.transform.Find("HealthPoint").position), bar.anchorMin);
            Assert.Equal("ico_minimap_enemy", Icon(drone).sprite.name);

            // 50 damage kills the drone within one frame: its model is hidden, its bar goes to
            // 9999 and its minimap icon changes.
            drone.DamageHandler.TakeDamage(50f);
            Play.Run("frames 1");
            Assert.True(drone.isDead);
            Assert.Equal("gameplay_ico_03", Icon(drone).sprite.name);
            Assert.Equal(new Vector2(9999f, 9999f), bar.anchoredPosition);
            Assert.False(drone.model.activeSelf);
            Assert.NotNull(Near<ParticleSystem>(drone.transform.position));
            Assert.NotEmpty(Near<LootContainer>(drone.transform.position).generatedLoot);
            Play.Run("wait 2");
            Assert.Equal(80f, player.health.Get());

            // A bird leaves a corpse, no explosion, and reports its kill to the quest.
            var bird = QuestBird;
            bird.DamageHandler.TakeDamage(20f);
            Assert.NotEmpty(Near<LootContainer>(bird.transform.position).generatedLoot);
            Assert.Null(Near<ParticleSystem>(bird.transform.position));
            Assert.True(bird.model.activeSelf);
            Assert.Equal(PixelCrushers.QuestMachine.QuestNodeState.True, PixelCrushers.QuestMachine.QuestMachine.quests["Quest1"].nodeList[0].state);

            // A bird back in its pool takes its health bar with it.
            var bars = QuestEventTests.Bars();
            // Recycle returns the wanderer to its pool, and the count of health bars must drop by
            // one.
            wanderer.gameObject.Recycle();
            Assert.Equal(bars - 1, QuestEventTests.Bars());
        }
    }
}
