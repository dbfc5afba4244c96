/*
 * Builds the World scene in code. Scene-wide managers and the main camera become roots, and a
 * World root holds the hidden blueprint grid, spawn points, zones and triggers. Hierarchy and
 * Units roots hold the parents GameManager is given, and the HUD canvas carries a GameUIManager
 * wired to buttons, bars and the minimap. Every root is created inactive and collected, fields are
 * set by reflection through Wire, and one Activate at the end switches the roots on in the order
 * they were created. Objects made under a parent are not collected and follow their root.
 */
using System;
using EasyBuildSystem.Scripts.Buildings.Internal.Builder;
using EasyBuildSystem.Scripts.Buildings.Internal.Part;
using EasyBuildSystem.Scripts.Buildings.Internal.Socket;
using EasyBuildSystem.Scripts.Storage;
using Game.Interaction;
using Game.Managers;
using Game.Settings;
using Game.UI;
using Lean.Touch;
using PixelCrushers.QuestMachine;
using SensorToolkit;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>The game world behind the loading screen's update notice.</summary>
        public static void BuildWorld()
        {
            Root("EventSystem", typeof(EventSystem));
            CanvasRoot("Canvas");
            // Before GameManager, so the HUD goes first when the scene unloads, while GameManager still stands.
            var hudCanvas = CanvasRoot("HUDCanvas").transform;
            App();
            Root("UIManager", typeof(UIManager));
            // The save manager is kept so that its build storage can be added and wired once the
            // build settings are loaded below.
            var save = Root("GameSaveManager", typeof(GameSaveManager)).GetComponent<GameSaveManager>();
            foreach (var type in new[] { typeof(AppSaveManager), typeof(AuthenticationManager), typeof(AnalyticsSaveManager),
                typeof(AnalyticsManager), typeof(QuestMetadataManager), typeof(DialogueManager) })
            {
                // Each of these roots is named after its component type; for example, an object
                // 'DialogueManager' holds a DialogueManager.
                Root(type.Name, type);
            }

            // The loader outlives the scene it loads away from (a death's Repeat), as the engine keeps it.
            Object.DontDestroyOnLoad(Root("SceneLoader", typeof(SceneLoader)));

            // A prefab copy, which Spawn adds to the roots so it activates along with them.
            Spawn("Audio/AudioManager", Vector3.zero);
            var game = Root("GameManager", typeof(GameManager)).GetComponent<GameManager>();
            var cam = Root("Main Camera", typeof(Camera), typeof(SmoothFollow), typeof(LeanCameraMoveSmooth), typeof(LeanCameraZoom));
            // The tag makes this camera Camera.main, which Session's mouse drags use to turn world
            // positions into screen points.
            cam.tag = "MainCamera";
            // Both Lean components start disabled; GameManager receives them below as its build
            // camera movement and zoom.
            cam.GetComponent<LeanCameraMoveSmooth>().enabled = false;
            cam.GetComponent<LeanCameraZoom>().enabled = false;
            Wire(cam.GetComponent<SmoothFollow>(), "distance", 6f, "height", 4f);

            var world = Root("World").transform;
            var hierarchy = Root("Hierarchy").transform;
            var units = Root("Units").transform;
            // child makes an empty parent under Hierarchy. unit makes a group under Units that
            // holds one point named after it plus 1: unit("Birds", (-60, 0, 60)) gives Units/Birds
            // with Birds1 at that position.
            Func<string, Transform> child = name => Child(name, hierarchy).transform;
            Func<string, Vector3, Transform> unit = (name, pos) =>
            {
                var parent = Child(name, units).transform;
                Point(name + "1", parent, pos);
                return parent;
            };
            var grid = Child("BlueprintGrid", world, typeof(BlueprintGrid)).GetComponent<BlueprintGrid>();
            grid.transform.position = new Vector3(30f, 0f, 0f);
            grid.camFocusPoint = Point("CamFocus", grid.transform, grid.transform.position);
            Point("Socket2", grid.transform, grid.transform.position + new Vector3(2f, 0f, 0f)).gameObject.AddComponent<BaseSocket>();
            var questSocket = Point("Socket1", grid.transform, grid.transform.position).gameObject;
            questSocket.AddComponent<BaseSocket>();
            Wire(questSocket.AddComponent<NotifyQuestStep>(), "message", "Build", "parameter", "Floor", "onlyData", true);
            // The grid is switched off after its children are made. As a child of World it is not
            // one of the roots, so Activate leaves it inactive.
            grid.gameObject.SetActive(false);

            // Loaded once and shared: GameManager gets it as buildSettings, and the build storage
            // below takes its parts from it.
            var settings = Resources.Load<BuildSettings>("Settings/BuildSettings");
            var questGiver = Root("StartupQuestGiver", typeof(QuestGiver)).GetComponent<QuestGiver>();
            questGiver.questAsset = "Quests/StartupQuests";
            // The unit and child calls run while the argument list is built, so those objects
            // exist, left to right, before GameManager's fields are set. BuildHud later reads
            // buildingParent back from this wiring, so it must stay after it.
            Wire(game, "smoothFollowCamera", cam.GetComponent<SmoothFollow>(),
                "buildCameraMovement", cam.GetComponent<LeanCameraMoveSmooth>(), "buildCameraZoom", cam.GetComponent<LeanCameraZoom>(),
                "playerSpawnPoint", Point("PlayerSpawnPoint", world, Vector3.zero),
                "bioReplicatorSpawnPoint", Point("BioReplicatorSpawnPoint", world, new Vector3(0f, 0f, -20f)),
                "smallBirds", unit("SmallBirds", new Vector3(60f, 0f, 60f)), "birds", unit("Birds", new Vector3(-60f, 0f, 60f)),
                "repairDrones", unit("RepairDrones", new Vector3(60f, 0f, -60f)),
                "cargoDrones", unit("CargoDrones", new Vector3(-60f, 0f, -60f)),
                "battleDrones", unit("BattleDrones", new Vector3(0f, 0f, -70f)),
                "gameSettings", Resources.Load<GameSettings>("Settings/GameSettings"),
                "minimapSettings", Resources.Load<MinimapUISettings>("Settings/MinimapUISettings"), "buildSettings", settings,
                "actorsParent", child("Actors"), "pawnsParent", child("Pawns"), "inventoryParent", child("Inventory"),
                "lootContainersParent", child("LootContainers"), "buildingParent", child("Buildings"),
                "startupQuestGiver", questGiver, "baseBuildingGrid", grid);
            var storage = save.gameObject.AddComponent<BuildStorage>();
            // One part per build item, in the same order: three items give a three-element Parts
            // array, with item k's buildPart at index k.
            storage.Parts = Array.ConvertAll(settings.buildItems, item => item.buildPart);
            Wire(save, "_ebsStorage", storage);

            BuildHud(game, hudCanvas);
            Root("GameMetaUIManager", typeof(GameMetaUIManager));
            BuildZones(world);
            // Every collected root, prefab copies from Spawn included, is switched on in creation
            // order, and the list is emptied for the next scene.
            Activate();
        }

        /// <summary>The HUD canvas with GameUIManager and what it binds, the inventory and the minimap.</summary>
        private static void BuildHud(GameManager game, Transform canvas)
        {
            // The HUD panel's CanvasGroup goes to GameUIManager; Screen also skips the whole panel
            // while that group's alpha is 0.
            var hud = Ui("HUD", canvas, typeof(CanvasGroup)).transform;
            var health = Ui<Image>("HealthBar", hud);
            health.rectTransform.sizeDelta = new Vector2(300f, 30f);
            var fill = Ui<Image>("Fill", health.transform);
            // The fill matches the 300 by 30 background it spans; UIFilledBar is given that
            // background and starts full at 1.
            fill.rectTransform.sizeDelta = health.rectTransform.sizeDelta;
            var bar = fill.gameObject.AddComponent<UIFilledBar>();
            Wire(bar, "backgroundTransform", health.rectTransform, "fillAmount", 1f);
            var overlay = Ui<Image>("DamageOverlay", hud);
            // Red at alpha 0, so the damage overlay starts invisible.
            overlay.color = new Color(1f, 0f, 0f, 0f);
            // Inactive, as the scene file holds it: GameUIManager reads build mode from it being inactive.
            var buildItems = Ui("BuildItems", hud).GetComponent<RectTransform>();
            buildItems.gameObject.SetActive(false);
            // A nested canvas for messages under HUDCanvas, sized to the same 1920 by 1080 as the
            // root canvases.
            var messages = Ui<Canvas>("MessageCanvas", canvas);
            messages.GetComponent<RectTransform>().sizeDelta = new Vector2(1920f, 1080f);
            var messageLabel = Ui<Text>("Message", messages.transform);
            var inventoryButton = Btn("Inventory", hud);
            var interaction = Btn("Interaction", hud);
            var attack = Btn("Attack", hud);
            // The inventory is a root of its own, outside the HUD, and its item list comes from
            // Resources.
            var inventoryPro = Root("UltimateInventoryPro", typeof(UI_Inventory));
            inventoryPro.GetComponent<UI_Inventory>().AllItems = Resources.Load<AllItems>("Items/AllItems");

            var minimap = Ui<RawImage>("MiniMap", hud);
            var mapCamera = Root("MiniMapCamera", typeof(Camera)).GetComponent<Camera>();
            mapCamera.orthographic = true;
            mapCamera.enabled = false;
            mapCamera.transform.position = new Vector3(0f, 50f, 0f);
            // Orthographic, disabled and placed 50 units up with 90 degrees of pitch, so the
            // minimap camera looks straight down on the origin.
            mapCamera.transform.rotation = Quaternion.Euler(90f, 0f, 0f);
            var renderer = minimap.gameObject.AddComponent<MiniMapCanvasRenderer>();
            Wire(renderer, "mapCamera", mapCamera, "renderTextureResolution", 256, "trackPlayer", true, "rawImage", minimap,
                "radarRadius", 30f, "parentContainer", Root("MiniMapBounds").transform,
                "boundInnerColor", Color.white, "boundOuterColor", new Color(0f, 0f, 0f, 1f), "gameZoneColor", Color.green);

            var builder = Root("BaseBuilder", typeof(BaseBuilderExample)).GetComponent<BaseBuilderExample>();
            // Reads the Buildings parent that BuildWorld's GameManager wiring set, so BuildHud
            // only gets it when called after that wiring.
            builder.buildingParent = game.buildingParent;
            // GameUIManager sits on the HUD canvas object itself, which is still an inactive root,
            // so it does not wake before Activate.
            var ui = canvas.gameObject.AddComponent<GameUIManager>();
            // Buttons, labels and images made inline here are created in argument order. That is
            // also their sibling order under the HUD, and so the order in which Screen lists them.
            Wire(ui, "hudCanvasGroup", hud.GetComponent<CanvasGroup>(), "_optionsButton", Btn("Options", hud),
                "weaponUiSettings", Resources.Load<WeaponUISettings>("Settings/WeaponUISettings"),
                "interactionUiSettings", Resources.Load<InteractionUISettings>("Settings/InteractionUISettings"),
                "_healthBar", bar, "_healthBarLabel", Ui<Text>("Label", health.transform),
                "_damageOverlay", overlay, "_damageOverlayShowDuration", 0.5f, "miniMapCanvasRenderer", renderer,
                "_buildModeBtn", Btn("BuildMode", hud), "_buildItemsPanel", buildItems,
                "_baseBuilder", builder,
                "_floorBtn", Btn("Floor", buildItems), "_stolbBtn", Btn("Pillar", buildItems),
                "_wallBtn", Btn("Wall", buildItems), "_stairBtn", Btn("Stair", buildItems),
                "_trapBtn", Btn("Trap", buildItems), "_buildBtn", Btn("Build", buildItems),
                "_floorBasePart", Resources.Load<BasePart>("Build/Floor"), "_stolbBasePart", Resources.Load<BasePart>("Build/Pillar"),
                "_wallBasePart", Resources.Load<BasePart>("Build/Wall"), "_stairBasePart", Resources.Load<BasePart>("Build/Stair"),
                "_trapBasePart", Resources.Load<BasePart>("Build/Trap"),
                "_interactionBtn", interaction, "_interactionImage", Icon(interaction), "interactionClickRate", 0.5f,
                "attackBtn", attack, "_attackImage", Icon(attack), "attackClickRate", 0.5f,
                "_ultimateInventoryPro", inventoryPro, "_uiInventory", inventoryPro.GetComponent<UI_Inventory>(),
                "_inventoryBtn", inventoryButton, "messageCanvas", messages, "messageCanvasRect", messages.GetComponent<RectTransform>(),
                "messageLabel", messageLabel, "messageLabelRect", messageLabel.rectTransform,
                "statsCanvasRect", Ui("Stats", canvas).GetComponent<RectTransform>(),
                "bubbleCanvasRect", Ui("Bubbles", canvas).GetComponent<RectTransform>(),
                "notificationIcon", new Sprite { name = "ico_notification" }, "emptySprite", new Sprite { name = "fully_transparent" },
                "_inventoryNotificationImage", Ui<Image>("Notification", inventoryButton.transform),
                "hungerIcon", Ui<Image>("HungerIcon", hud), "thirstIcon", Ui<Image>("ThirstIcon", hud),
                "_needsCriticalColor", Color.red);
        }

        /// <summary>One of each zone and trigger object, a short walk from the spawn point and apart.</summary>
        private static void BuildZones(Transform world)
        {
            // Objects sit on an 8-unit grid around the player spawn at the origin: a row along x
            // at z 0, another at z 8, and a few at z -8 and 16. Since each trigger box reaches
            // only 1 unit from its centre, neighbouring boxes never touch.
            var chest = Spawn("World/Chest", new Vector3(8f, 0f, 0f));
            var handler = chest.AddComponent<QuestInteractionHandler>();
            handler.OnLootOpenedMessageParameter = "Chest";
            // The chest prefab must carry a LootContainer; the handler added above is handed to
            // it, so opening the chest reports the Chest parameter.
            chest.GetComponent<LootContainer>().QuestHandler = handler;
            Wire(Trigger("Workbench", world, new Vector3(16f, 0f, 0f), typeof(ManufactureZoneHandler)).GetComponent<ManufactureZoneHandler>(),
                "interactionType", EInteractionType.Craft);
            Wire(Trigger("BuildZone", world, new Vector3(24f, 0f, 0f), typeof(ManufactureZoneHandler)).GetComponent<ManufactureZoneHandler>(),
                "interactionType", EInteractionType.Build);
            Spawn("World/Tree", new Vector3(0f, 0f, 8f));
            Spawn("World/Bush", new Vector3(0f, 0f, 16f));
            Spawn("World/Rock", new Vector3(8f, 0f, 16f));
            var mock = Trigger("MockZone", world, new Vector3(-8f, 0f, 0f), typeof(MockZoneHandler), typeof(TriggerSensor))
                .GetComponent<MockZoneHandler>();
            Wire(mock, "interactionType", EInteractionType.Hack, "questMessage", "Hack", "questParameter", "MockZone");
            // Its sensor calls the handler from outside, as the scene file wires it.
            mock.GetComponent<TriggerSensor>().onDetected.AddListener(mock.UpdateInteractionType);
            mock.GetComponent<TriggerSensor>().onLostDetection.AddListener(mock.ResetInteractionType);
            Trigger("RepairZone", world, new Vector3(-16f, 0f, 0f), typeof(RepairZoneHandler));
            Trigger("CullmanZone", world, new Vector3(-24f, 0f, 0f), typeof(CullmanZoneHandler));
            var sack = Spawn("World/Sack", new Vector3(0f, 0f, -8f));
            // The Wood item is instantiated as a child of the sack and given to the sack's handler
            // as the item it holds.
            var item = Object.Instantiate(Resources.Load<GameObject>("Items/Wood"), sack.transform);
            sack.GetComponent<SackZoneHandler>().nestedItem = item;

            Trigger("TargetEntity", world, new Vector3(8f, 0f, 8f), typeof(TargetEntity));
            Trigger("Spaceship", world, new Vector3(16f, 0f, 8f), typeof(Spaceship));
            Wire(Trigger("QuestStep", world, new Vector3(24f, 0f, 8f), typeof(NotifyQuestStep)).GetComponent<NotifyQuestStep>(),
                "message", "Reach", "parameter", "QuestStep");
            Trigger("Food", world, new Vector3(-8f, 0f, 8f), typeof(Eat));
            Trigger("Water", world, new Vector3(-16f, 0f, 8f), typeof(Liquid));
            Trigger("Fire", world, new Vector3(-24f, 0f, 8f), typeof(Heat));
            Trigger("CrashSite", world, new Vector3(8f, 0f, -8f), typeof(DialogueListener)).GetComponent<DialogueListener>().uniqueID = "CrashSite";

            Point("QuestBirdSpawn1", world, new Vector3(0f, 0f, 30f));
            Point("QuestDroneSpawn1", world, new Vector3(-4f, 0f, -4f));
            Point("QuestDronePoint1", world, new Vector3(-20f, 0f, -20f));
            Point("QuestLoot1", world, new Vector3(-22f, 0f, -22f));

            // A building piece dragged with the mouse onto a socket (MouseDrag, BuildingSocket), in the start view.
            var socket = Trigger("BuildingSocket", world, new Vector3(-5f, 2.25f, 3f), typeof(BuildingSocket));
            // Layer 9 is the single bit in the piece's targetLayerMask, 1 << 9 = 512, so the mask
            // selects this layer alone.
            socket.layer = 9;
            var piece = Child("BuildingPiece", world, typeof(BoxCollider), typeof(MeshFilter), typeof(MeshRenderer), typeof(MouseDrag));
            // 10 units from the socket on x, at the same height and depth. The piece has no
            // RectTransform, so 'drag World/BuildingPiece World/BuildingSocket' takes Session's
            // mouse path.
            piece.transform.position = new Vector3(5f, 2.25f, 3f);
            piece.GetComponent<MeshFilter>().mesh = new Mesh();
            Wire(piece.GetComponent<MouseDrag>(), "targetLayerMask", (LayerMask) (1 << 9), "isControlled", true);
        }

        private static GameObject CanvasRoot(string name)
        {
            // A root UI object: inactive and collected like any root, with a RectTransform and a
            // 1920 by 1080 Canvas.
            var canvas = Ui(name, null, typeof(Canvas));
            canvas.GetComponent<RectTransform>().sizeDelta = new Vector2(1920f, 1080f);
            return canvas;
        }

        private static Button Btn(string name, Transform parent)
        {
            // Image is added before Button on each button, and Icon later reuses that Image.
            return Ui(name, parent, typeof(Image), typeof(Button)).GetComponent<Button>();
        }

        private static Image Icon(Button button)
        {
            var image = button.GetComponent<Image>();
            // Only a named sprite, 'ico_btn_' plus the lower-cased button name: the Interaction
            // button's icon is 'ico_btn_interaction'.
            image.sprite = new Sprite { name = "ico_btn_" + button.name.ToLowerInvariant() };
            return image;
        }

        private static Transform Point(string name, Transform parent, Vector3 position)
        {
            var point = Child(name, parent).transform;
            // Set after parenting and in world space, so the point lands at the given position
            // wherever its parent sits.
            point.position = position;
            return point;
        }

        /// <summary>An object with a trigger box and the given components.</summary>
        private static GameObject Trigger(string name, Transform parent, Vector3 position, params Type[] components)
        {
            // The box comes before the given components; it is 2 by 2 by 2, a trigger, and centred
            // on the object's position.
            var go = Child(name, parent, typeof(BoxCollider));
            go.transform.position = position;
            var box = go.GetComponent<BoxCollider>();
            box.isTrigger = true;
            box.size = new Vector3(2f, 2f, 2f);
            foreach (var type in components) go.AddComponent(type);
            return go;
        }

        /// <summary>A copy of a Resources prefab placed in the scene, as a prefab instance in the scene file.</summary>
        private static GameObject Spawn(string path, Vector3 position)
        {
            var go = Object.Instantiate(Resources.Load<GameObject>(path), position, Quaternion.identity);
            // 'Chest(Clone)' becomes 'Chest', so Find and Screen use the prefab's own name.
            go.name = go.name.Replace("(Clone)", string.Empty);
            go.SetActive(false);
            // Deactivated and collected like Root's objects, so Activate switches it on together
            // with them.
            Roots.Add(go);
            return go;
        }

        /// <summary>Sets several serialized fields: name, value, name, value...</summary>
        private static void Wire(object target, params object[] fields)
        {
            // Arguments come in name and value pairs: Wire(bar, "backgroundTransform", rect,
            // "fillAmount", 1f) makes two Set calls. Field searches base types too and throws
            // MissingFieldException for a name that no type in the chain declares.
            for (var i = 0; i < fields.Length; i += 2) Set(target, (string) fields[i], fields[i + 1]);
        }
    }
}
