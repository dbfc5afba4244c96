/*
 * Tests of the World scene, run through the host's Play and Session helpers. Every test calls
 * World, which clears two static GameManager flags before Play.Start loads the scene and then
 * returns the player. Pos, Goto and Interact read or move the player's engine transform and
 * advance time with Play.Run command strings. The tests check spawning, quest offers, HUD text and
 * overlay alpha, walk, sprint and jump distances, music and sound control, and the minimap camera
 * and target marker.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Game.Managers;
using Host;
using PixelCrushers.QuestMachine;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    // The World scene, played through the host: the start, the HUD, moves, music and the minimap.
    public class WorldTests
    {
        /// <summary>
        /// keepData is handed straight to Play.Start; the player comes from GameManager.Instance
        /// once the scene is up.
        /// </summary>
        public static PlayerContainer World(bool keepData = false)
        {
            // These flags are static, so they would keep their values from an earlier test unless
            // cleared before the scene starts.
            GameManager.IsGameWasRestarted = false;
            GameManager.IsReplicatorReached = false;
            Play.Start("World", keepData);
            return GameManager.Instance.player;
        }

        public static Vector3 Pos(PlayerContainer player) => player.engine.transform.position;

        // Puts the player at a named object and lets the triggers run.
        internal static void Goto(PlayerContainer player, string name, Vector3 offset = default)
        {
            // GameObject.Find returns null for an unknown name, and this line then throws.
            player.engine.transform.position = GameObject.Find(name).transform.position + offset;
            Play.Run("frames 2");
        }

        // Goes to a zone and taps the interaction button, past its click rate, and lets the popup open.
        internal static void Interact(PlayerContainer player, string zone)
        {
            Goto(player, zone);
            Play.Run("wait 0.6", "tap HUDCanvas/HUD/Interaction", "wait 0.5");
        }

        [Fact]
        public void StartSpawnsPlayerUnitsMusicMinimapAndOffersTheQuests()
        {
            var player = World();
            var game = GameManager.Instance;
            Assert.Equal(game.playerSpawnPoint.position, Pos(player));
            var enemies = Object.FindObjectsOfType<Enemy>();
            // Each child of these five parents is a spawn point, and some Enemy parented under
            // pawnsParent must stand within 1 unit of it.
            foreach (var parent in new[] { game.smallBirds, game.birds, game.repairDrones, game.cargoDrones, game.battleDrones })
            {
                for (var i = 0; i < parent.childCount; i++)
                    Assert.Contains(enemies, e => e.transform.parent == game.pawnsParent && Vector3.Distance(e.transform.position, parent.GetChild(i).position) < 1f);
            }

            var music = AudioManager.Instance.mainMusicSource;
            // Assert.Same demands the exact clip instance FindMusic returns, and loop stays off
            // because the pause between plays is handled elsewhere.
            Assert.Same(AudioManager.Instance.FindMusic("Nonchalant_Oceans"), music.clip);
            Assert.False(music.loop);
            Assert.Same(player.engine.transform, game.smoothFollowCamera.target);
            // Quest1 is active and shown by the startup giver, while Quest2 is not offered yet.
            Assert.Equal(QuestState.Active, QuestMachine.GetQuestState("Quest1"));
            Assert.Contains(game.startupQuestGiver.QuestsToShow, q => q.id.value == "Quest1");
            Assert.DoesNotContain(game.startupQuestGiver.QuestsToShow, q => q.id.value == "Quest2");
        }

        [Fact]
        public void HudShowsHealthDamageFlashNeedsBandsAndFadingMessages()
        {
            var player = World();
            Assert.Contains("HUDCanvas/HUD/HealthBar/Label: 100 / 100", Session.Screen());
            var overlay = GameObject.Find("HUDCanvas/HUD/DamageOverlay").GetComponent<Image>();
            player.health.Set(57.6f);
            Play.Run("frames 1");
            // The label rounds to the nearest whole number, so 57.6 reads as 58.
            Assert.Contains("HealthBar/Label: 58 / 100", Session.Screen());
            // A drop in health flashes the overlay above half alpha, and it fades fully within one
            // second.
            Assert.True(overlay.color.a > 0.5f);
            Play.Run("wait 1");
            Assert.True(overlay.color.a <= 0f);
            player.health.Set(80f);
            Play.Run("frames 1");
            // A rise from 57.6 to 80 must not flash.
            Assert.True(overlay.color.a <= 0f);

            var ui = GameUIManager.Instance;
            Assert.False(ui.hungerIcon.gameObject.activeSelf);
            // The icon shows at 25 and hides at 26, so the band starts between them, and the icon
            // turns red only at 0.
            player.hunger.Set(25f);
            Assert.True(ui.hungerIcon.gameObject.activeSelf);
            Assert.NotEqual(Color.red, ui.hungerIcon.color);
            player.hunger.Set(0f);
            Assert.Equal(Color.red, ui.hungerIcon.color);
            player.hunger.Set(26f);
            Assert.False(ui.hungerIcon.gameObject.activeSelf);
            player.thirst.Set(10f);
            Assert.True(ui.thirstIcon.gameObject.activeSelf);

            // The message is still up after 0.7 s and gone by 1.3 s.
            ui.ShowInteractionMessage("Hello there", Pos(player), Vector3.up);
            Play.Run("wait 0.7");
            Assert.Contains("Hello there", Session.Screen());
            Play.Run("wait 0.6");
            Assert.DoesNotContain("Hello there", Session.Screen());
        }

        [Fact]
        public void AxesMoveThePlayerSprintIsFasterAndJumpLandsBack()
        {
            var player = World();
            var start = Pos(player);
            // One second at full axis should cover about 4 units, with a tolerance of half a unit.
            Play.Run("axis Vertical 1", "wait 1", "axis Vertical 0", "frames 2");
            var walked = Vector3.Distance(start, Pos(player));
            Assert.InRange(walked, 3.5f, 4.5f);

            start = Pos(player);
            // The extra frame after pressing shift lets sprint register before the axis moves. A
            // distance of about 6 units in one second shows sprint is faster than walking.
            Play.Run("key down LeftShift", "frames 1", "axis Horizontal 1", "wait 1", "axis Horizontal 0", "key up LeftShift", "frames 2");
            Assert.InRange(Vector3.Distance(start, Pos(player)), 5.5f, 6.5f);

            var ground = Pos(player).y;
            // At 0.2 s the player must be over 0.3 units up, and after another second back on the
            // ground to 3 decimals.
            Play.Run("key down Space", "frames 1", "key up Space", "wait 0.2");
            Assert.True(Pos(player).y > ground + 0.3f);
            Play.Run("wait 1");
            Assert.Equal(ground, Pos(player).y, 3);
        }

        [Fact]
        public void MusicLoopsAfterAMinuteAndSoundsPlayAndStopByClipName()
        {
            World();
            var audio = AudioManager.Instance;
            // The placeholder track lasts 10 s: it plays, pauses for a minute, then plays again.
            Assert.True(audio.mainMusicSource.isPlaying);
            // Ten times the speed, so the minute passes in fewer frames.
            Time.timeScale = 10f;
            // 71 s covers the 10 s track and the minute of silence, plus one second.
            Play.Run("wait 71");
            Assert.True(audio.mainMusicSource.isPlaying);

            // StopMusic returns true only when it stops this clip, so a second call returns false.
            Assert.True(audio.StopMusic("Nonchalant_Oceans"));
            Assert.False(audio.mainMusicSource.isPlaying);
            Assert.False(audio.StopMusic("Nonchalant_Oceans"));
            audio.PlayMusic("Nonchalant_Oceans");
            Assert.True(audio.mainMusicSource.isPlaying);
            // This swaps the private clip list for a single 1 s clip named menu_click, so PlaySfx
            // can find it by name.
            Play.Set(audio, "_sfxClips", new List<AudioClip> { new AudioClip { name = "menu_click", length = 1f } });
            var other = audio.gameObject.AddComponent<AudioSource>();
            audio.PlaySfx("menu_click", true, other);
            audio.PlaySfx("menu_click");
            Assert.True(audio.sfxSource.isPlaying);
            Assert.Equal("menu_click", audio.sfxSource.clip.name);
            // StopSfx stops the clip on both the default and the extra source.
            Assert.True(audio.StopSfx("menu_click"));
            Assert.False(audio.sfxSource.isPlaying || other.isPlaying);

            // An unknown track breaks no later call, and a track that has ended plays again.
            audio.PlayMusic("Missing");
            // After the unknown request this track is not reported as stopped.
            Assert.False(audio.StopMusic("Nonchalant_Oceans"));
            audio.PlayMusic("Nonchalant_Oceans", isLooping: false);
            // Waiting past the 10 s track lets the non-looping play finish before the track is
            // asked for again.
            Play.Run("wait 11");
            audio.PlayMusic("Nonchalant_Oceans", isLooping: false);
            Assert.True(audio.mainMusicSource.isPlaying);
        }

        [Fact]
        public void MinimapRendersFollowsThePlayerAndHoldsTheTargetMarkerInside()
        {
            var player = World();
            var map = GameUIManager.Instance.miniMapCanvasRenderer;
            // The camera renders into the same texture that the raw image shows.
            Assert.NotNull(map.mapCamera.targetTexture);
            Assert.Same(map.mapCamera.targetTexture, map.rawImage.texture);
            Assert.Contains(map.parentContainer.GetComponentsInChildren<MeshFilter>(), f => f.mesh != null);

            var far = new GameObject("FarTarget").transform;
            far.position = Pos(player) + new Vector3(100f, 0f, 0f);
            // The target sits 100 units east, so the marker is clamped near 0.8 of the radar
            // radius. With a radius of 50, for example, it must lie 39.5 to 40.01 units from the
            // player.
            map.SetTargetTransform(far);
            Play.Run("axis Vertical 1", "wait 0.5", "axis Vertical 0", "frames 1");
            // The camera tracks the player on x and z, and its orthographic size equals the radar
            // radius.
            Assert.Equal(Pos(player).x, map.mapCamera.transform.position.x, 3);
            Assert.Equal(Pos(player).z, map.mapCamera.transform.position.z, 3);
            Assert.Equal(map.radarRadius, map.mapCamera.orthographicSize);
            var marker = Vector3.Distance(Pos(player), map._minimapTarget.position);
            Assert.InRange(marker, 0.8f * map.radarRadius - 0.5f, 0.8f * map.radarRadius + 0.01f);

            // Within the radius the marker sits exactly on the target.
            far.position = Pos(player) + new Vector3(3f, 0f, 0f);
            Play.Run("frames 1");
            Assert.Equal(far.position, map._minimapTarget.position);

            // The marker's up axis points at the target on the ground, north or south of the player.
            foreach (var offset in new[] { new Vector3(60f, 0f, 80f), new Vector3(-60f, 0f, -80f) })
            {
                far.position = Pos(player) + offset;
                Play.Run("frames 1");
                // The offset (60, 0, 80) normalizes to (0.6, 0, 0.8), and the marker's rotated up
                // axis must match it to within 0.01.
                Assert.True(Vector3.Distance(offset.normalized, map._minimapTarget.rotation * Vector3.up) < 0.01f);
            }
        }
    }
}
