/*
 * Sets up a play session: it fills object pools, spawns the player and world enemies, points the
 * camera, minimap and inventory at the player, restores saved state and starts the first quest
 * dialogue. Start fixes the order of these steps: pools come first because every spawn draws from
 * them, then message listeners, then positioning and save loading, which branch on the static
 * flags IsGameWasRestarted and IsReplicatorReached. OnMessage handles quest-driven messages. Each
 * handler finds a scene object named by the message parameter, deactivates it, then spawns, moves
 * or clears something at its position. newNodeQuests collects quest IDs whose node became active,
 * and HasNewNodeByQuestID and RemoveNewNodeQuest read and trim it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Optimizations = Garmerel.Utils.Optimizations;
using Game.Settings;
using Lean.Touch;
using PixelCrushers;
using PixelCrushers.QuestMachine;
using Garmerel.Utils;
using UnityEngine;

namespace Game.Managers
{
    /// <summary>
    /// Registered with MessageSystem in Start, so OnMessage receives each of the seven message
    /// types listed there.
    /// </summary>
    public class GameManager : Singleton<GameManager>, IMessageHandler
    {
        [Space] public SmoothFollow smoothFollowCamera;
        public LeanCameraMoveSmooth buildCameraMovement;
        public LeanCameraZoom buildCameraZoom;

        public Transform playerSpawnPoint;
        public Transform bioReplicatorSpawnPoint;

        /// <summary>
        /// Each child transform under these parents is a spawn point; SpawnWorldUnits places one
        /// pooled unit at every child's position, so adding a child adds a unit.
        /// </summary>
        [Header("World Units")] public Transform smallBirds;
        public Transform birds;
        public Transform repairDrones;
        public Transform cargoDrones;
        public Transform battleDrones;

        /// <summary>
        /// Assigned in Start from the player pool; null before Start has run.
        /// </summary>
        [HideInInspector] public PlayerContainer player;

        [Header("Settings")] public GameSettings gameSettings;
        public MinimapUISettings minimapSettings;
        public BuildSettings buildSettings;

        [Header("Hierarchy")] public Transform actorsParent;
        public Transform pawnsParent;
        public Transform inventoryParent;
        public Transform lootContainersParent;
        public Transform buildingParent;

        [Header("QuestSystem")] public QuestGiver startupQuestGiver;

        [Header("BuildSystem")] public BlueprintGrid baseBuildingGrid;

        private Sprite _deadEnemyIcon;
        private Sprite _aliveEnemyIcon;

        /// <summary>
        /// Updated by changing the list returned from Get and handing the same instance back
        /// through ForceSet.
        /// </summary>
        public NotifiableValue<List<string>> newNodeQuests = new NotifiableValue<List<string>>(new List<string>());

        private Dictionary<string, object> _playerSaveData;
        private static Dictionary<string, int> db;
        /// <summary>
        /// Stays null unless LoadSave finds a playerData section; when set it is a new dictionary
        /// built from the loaded one.
        /// </summary>
        public Dictionary<string, object> PlayerSaveData => _playerSaveData;

        /// <summary>
        /// Static, so values set before a scene reload are still in place when Start reads them.
        /// </summary>
        public static bool IsGameWasRestarted { get; set; }
        public static bool IsReplicatorReached { get; set; }

        /// <summary>
        /// Removes the same seven listeners Start adds; a message type added there needs a matching
        /// removal here.
        /// </summary>
        private void OnDestroy()
        {
            MessageSystem.RemoveListener(this, "SpawnBird", string.Empty);
            MessageSystem.RemoveListener(this, "NextQuest", string.Empty);
            MessageSystem.RemoveListener(this, "Quest State Changed", string.Empty);
            MessageSystem.RemoveListener(this, "SpawnDrone", string.Empty);
            MessageSystem.RemoveListener(this, "MoveDronePosition", string.Empty);
            MessageSystem.RemoveListener(this, "SpawnLoot", string.Empty);
            MessageSystem.RemoveListener(this, "TakeLoot", string.Empty);
        }

        private void Start()
        {
            InitializeGamePool();
            // Depends on InitializeGamePool having created the player pool just above.
            player = Optimizations.ObjectPool.Spawn(gameSettings.playerPoolItem.prefab, actorsParent)
                .GetComponent<PlayerContainer>();
            GameUIManager.Instance.miniMapCanvasRenderer.SetTrackable(player.engine.transform, player.minimapTarget);
            smoothFollowCamera.target = player.engine.transform;
            GameUIManager.Instance.UiInventory.player = player.engine.gameObject;
            GameUIManager.Instance.UiInventory.cam = smoothFollowCamera.GetComponent<Camera>();

            MessageSystem.AddListener(this, "SpawnBird", string.Empty);
            MessageSystem.AddListener(this, "NextQuest", string.Empty);
            MessageSystem.AddListener(this, "Quest State Changed", string.Empty);
            MessageSystem.AddListener(this, "SpawnDrone", string.Empty);
            MessageSystem.AddListener(this, "MoveDronePosition", string.Empty);
            MessageSystem.AddListener(this, "SpawnLoot", string.Empty);
            MessageSystem.AddListener(this, "TakeLoot", string.Empty);

            // The track plays once without looping and MusicLoop schedules replays; if the clip is
            // not found, no music plays and no loop starts.
            AudioClip backgroundMusic = AudioManager.Instance.FindMusic("Nonchalant_Oceans");
            if (backgroundMusic != null)
            {
                AudioManager.Instance.PlayMusic(backgroundMusic.name, isLooping: false, volume: 0.8f);
                StartCoroutine(MusicLoop(backgroundMusic));
            }

            PrepareMinimapIcons();
            SpawnWorldUnits();
            Debug.Log("Is game was restarted : " + IsGameWasRestarted);
            Debug.Log("Is peplicator reached : " + IsReplicatorReached);
            // Sets the starting position first; LoadSave below may then overwrite it. Example: not
            // restarted, replicator not reached, saved player alive, so the player goes to
            // playerSpawnPoint and is then moved to the saved position.
            if (IsReplicatorReached)
            {
                player.engine.transform.position = bioReplicatorSpawnPoint.position;
                LoadBuildingSaveData();
                LoadQuestSaveData();
            }
            else
            {
                player.engine.transform.position = playerSpawnPoint.position;
            }

            // A restarted session skips the full save load and keeps the defaults chosen above.
            if (IsGameWasRestarted == false)
            {
                LoadSave();
            }

            DialogueManager.Instance.Init();


            // Runs last, after any quest save data has been applied.
            StartQuestline();
        }

        private void PrepareMinimapIcons()
        {
            _aliveEnemyIcon = minimapSettings.GetIconByName("ico_minimap_enemy");
            _deadEnemyIcon = minimapSettings.GetIconByName("gameplay_ico_03");
        }

        private void InitializeGamePool()
        {
            // Creates one pool per configured prefab with its configured amount; any Spawn of
            // these prefabs must come after this.
            Optimizations.ObjectPool.CreatePool(
                gameSettings.playerPoolItem.prefab,
                gameSettings.playerPoolItem.amount);
            Optimizations.ObjectPool.CreatePool(
                gameSettings.youndBirdPoolItem.prefab,
                gameSettings.youndBirdPoolItem.amount);
            Optimizations.ObjectPool.CreatePool(
                gameSettings.youngBirdCorpsePoolItem.prefab,
                gameSettings.youngBirdCorpsePoolItem.amount);

            Optimizations.ObjectPool.CreatePool(
                gameSettings.repairDronePoolItem.prefab,
                gameSettings.repairDronePoolItem.amount);
            Optimizations.ObjectPool.CreatePool(
                gameSettings.repairDroneCorpsePoolItem.prefab,
                gameSettings.repairDroneCorpsePoolItem.amount);

            Optimizations.ObjectPool.CreatePool(
                gameSettings.cargoDronePoolItem.prefab,
                gameSettings.cargoDronePoolItem.amount);
            Optimizations.ObjectPool.CreatePool(
                gameSettings.cargoDroneCorpsePoolItem.prefab,
                gameSettings.cargoDroneCorpsePoolItem.amount);

            Optimizations.ObjectPool.CreatePool(
                gameSettings.battleDronePoolItem.prefab,
                gameSettings.battleDronePoolItem.amount);
            Optimizations.ObjectPool.CreatePool(
                gameSettings.battleDroneCorpsePoolItem.prefab,
                gameSettings.battleDroneCorpsePoolItem.amount);

            Optimizations.ObjectPool.CreatePool(
                gameSettings.birdPoolItem.prefab,
                gameSettings.birdPoolItem.amount);
            Optimizations.ObjectPool.CreatePool(
                gameSettings.birdCorpsePoolItem.prefab,
                gameSettings.birdCorpsePoolItem.amount);

            Optimizations.ObjectPool.CreatePool(
                gameSettings.droneExplosionVfx.prefab,
                gameSettings.droneExplosionVfx.amount);
            Optimizations.ObjectPool.CreatePool(
                gameSettings.sackPoolItem.prefab,
                gameSettings.sackPoolItem.amount);

            Optimizations.ObjectPool.CreatePool(
                gameSettings.enemyHealthbar.prefab,
                gameSettings.enemyHealthbar.amount);

            Optimizations.ObjectPool.CreatePool(
                gameSettings.dialogueBubble.prefab,
                gameSettings.dialogueBubble.amount
            );
        }

        private void SpawnWorldUnits()
        {
            // Spawns each unit type at the children of its matching parent transform.
            SpawnByFromParent(smallBirds, gameSettings.youndBirdPoolItem.prefab);
            SpawnByFromParent(birds, gameSettings.birdPoolItem.prefab);
            SpawnByFromParent(battleDrones, gameSettings.battleDronePoolItem.prefab);
            SpawnByFromParent(cargoDrones, gameSettings.cargoDronePoolItem.prefab);
            SpawnByFromParent(repairDrones, gameSettings.repairDronePoolItem.prefab);
        }

        private void SpawnByFromParent(Transform parent, GameObject spawnUnitPrefab)
        {
            // A parent with no children spawns nothing.
            if (parent.childCount <= 0) return;

            for (var i = 0; i < parent.childCount; i++)
            {
                var spawnPoint = parent.GetChild(i);
                GameObject unitGo = Optimizations.ObjectPool.Spawn(
                    spawnUnitPrefab,
                    pawnsParent,
                    spawnPoint.position);
                // Only units with an Enemy component get the alive and dead minimap icons.
                Enemy unit = unitGo.GetComponent<Enemy>();
                if (unit != null)
                {
                    unit.LoadMinimapIcons(_aliveEnemyIcon, _deadEnemyIcon);
                }
            }
        }

        /// <summary>
        /// Applies the shadow setting, then restores the player, quests and buildings from the save
        /// in that order.
        /// </summary>
        private void LoadSave()
        {
            Debug.Log("Load game save");
            QualitySettings.shadows =
                App.Instance.UserSettings.isShadowsOn
                    ? ShadowQuality.HardOnly
                    : ShadowQuality.Disable;

            // Null when there is no save file or no readable data, so a first run skips player
            // restoration.
            var playerData = GameSaveManager.Instance.GetSaveData("playerData");
            if (playerData != null)
            {
                _playerSaveData = new Dictionary<string, object>(playerData);
                var nickname = (string) playerData["nickname"];
                Debug.Log("Player Nickname : " + nickname);

                var isDead = (bool) playerData["isDead "];
                var position = (List<object>) playerData["position"];

                // A player saved as dead keeps the spawn position and default stats.
                if (!isDead)
                {
                    // Convert.ToSingle accepts whatever boxed numeric type the JSON parser
                    // produced for each coordinate.
                    var playerPosition = new Vector3(Convert.ToSingle(position[0]), Convert.ToSingle(position[1]), Convert.ToSingle(position[2]));
                    Debug.Log("Player Position : " + playerPosition);
                    player.health.Set(Convert.ToSingle(playerData["health"]));
                    player.hunger.Set(Convert.ToSingle(playerData["hunger"]));
                    player.thirst.Set(Convert.ToSingle(playerData["thirst"]));
                    player.engine.transform.position = playerPosition;
                }
            }

            LoadQuestSaveData();

            var buildingData = GameSaveManager.Instance.GetSaveData("buildingData");
            if (buildingData != null)
            {
                var rawData = (string) buildingData["buildingRecord"];
                Debug.Log("Building data : " + rawData);
                GameSaveManager.Instance.EbsStorage.LoadFromRawData(rawData, buildingParent.gameObject);
            }
        }

        /// <summary>
        /// Applies the quest record through the PixelCrushers save system, then passes the
        /// questMetadata section to QuestMetadataManager even when it is null.
        /// </summary>
        public void LoadQuestSaveData()
        {
            var questData = GameSaveManager.Instance.GetSaveData("questData");
            if (questData != null)
            {
                var questRecord = (string) questData["questRecord"];
                Debug.Log("Quest data : " + questRecord);
                var gameData = SaveSystem.Deserialize<SavedGameData>(questRecord);
                SaveSystem.ApplySavedGameData(gameData);
            }

            var questMetadata = GameSaveManager.Instance.GetSaveData("questMetadata");
            QuestMetadataManager.Instance.Deserialize(questMetadata);
        }

        public void LoadBuildingSaveData()
        {
            // Runs only after a restart; without a restart, LoadSave loads buildings instead.
            if (!IsGameWasRestarted) return;
            var buildingData = GameSaveManager.Instance.GetSaveData("buildingData");
            if (buildingData != null)
            {
                var rawData = (string) buildingData["buildingRecord"];
                Debug.Log("Building data : " + rawData);
                GameSaveManager.Instance.EbsStorage.LoadFromRawData(rawData, buildingParent.gameObject);
            }
        }

        public void LoadInventorySaveData()
        {
            // Inventory is restored only when the session was not restarted.
            if (IsGameWasRestarted) return;
            var inventoryData = GameSaveManager.Instance.GetSaveData("inventoryData");
            if (inventoryData != null)
            {
                var inventory = (string) inventoryData["inventory"];
                var equipment = (string) inventoryData["equipment"];
                GameUIManager.Instance.UiInventory.saveSystem.LoadInventory(inventory, equipment);
            }
        }

        public void LoadCraftItemsSaveData()
        {
            // Returns only when the game was restarted and the replicator was not reached.
            // Example: restarted with the replicator reached passes and loads; not restarted
            // always loads.
            if (!IsReplicatorReached && IsGameWasRestarted) return;
            var playerData = GameSaveManager.Instance.GetSaveData("playerData");
            if (playerData == null) return;
            Debug.Log("Load inventory save data");

            // Each craft list is replaced only when its saved ID list is non-empty. An empty list
            // leaves the player's current items untouched, and items from FindItem are added
            // exactly as returned.
            var handCraftIds = player.GetUiItemsId((string) playerData["handCraftItems"]);
            if (handCraftIds.Count > 0)
            {
                player.handCraftItems.Clear();
                for (var i = 0; i < handCraftIds.Count; i++)
                {
                    var uiItem = GameUIManager.Instance.UiInventory.FindItem(handCraftIds[i]);
                    player.handCraftItems.Add(uiItem);
                }
            }

            var workBenchIds = player.GetUiItemsId((string) playerData["workbenchCraftItems"]);
            if (workBenchIds.Count > 0)
            {
                player.workbenchCraftItems.Clear();
                for (var i = 0; i < workBenchIds.Count; i++)
                {
                    var uiItem = GameUIManager.Instance.UiInventory.FindItem(workBenchIds[i]);
                    player.workbenchCraftItems.Add(uiItem);
                }
            }

            var cullmanIds = player.GetUiItemsId((string) playerData["cullmanCraftItems"]);
            if (cullmanIds.Count > 0)
            {
                player.cullmanCraftItems.Clear();
                for (var i = 0; i < cullmanIds.Count; i++)
                {
                    var uiItem = GameUIManager.Instance.UiInventory.FindItem(cullmanIds[i]);
                    player.cullmanCraftItems.Add(uiItem);
                }
            }
        }

        private void StartQuestline()
        {
            // start quest machine
            startupQuestGiver.StartDialogue(player.engine.gameObject);
        }

        /// <summary>
        /// Each pass waits the clip length plus 60 seconds, then restarts the clip. Example: a 180
        /// s track starts again 240 s after its previous start, leaving 60 s of silence.
        /// </summary>
        private IEnumerator MusicLoop(AudioClip musicClip)
        {
            while (true)
            {
                var repeatAfter = musicClip.length + 60f;
                Debug.Log("Repeat music after : " + repeatAfter);
                yield return new WaitForSeconds(repeatAfter);

                AudioManager.Instance.StopMusic(musicClip.name);
                AudioManager.Instance.PlayMusic(musicClip.name, isLooping: false, volume: 0.8f);
            }
        }

        public bool HasNewNodeByQuestID(string id)
        {
            var newQuests = newNodeQuests.Get();
            if (newQuests.Contains(id)) return true;

            return false;
        }

        /// <summary>
        /// Removing an absent ID changes nothing, but ForceSet is still called.
        /// </summary>
        public void RemoveNewNodeQuest(string id)
        {
            var newQuests = newNodeQuests.Get();
            newQuests.Remove(id);
            newNodeQuests.ForceSet(newQuests);
        }

        /// <summary>
        /// GameObject.Find returns only active objects. Because each handler deactivates the marker
        /// it found, a repeated message with the same parameter finds nothing and returns early.
        /// </summary>
        public void OnMessage(MessageArgs messageArgs)
        {
            switch (messageArgs.message)
            {
                case "SpawnBird":
                    GameObject spawnPos = GameObject.Find(messageArgs.parameter);
                    if (spawnPos == null) return;
                    spawnPos.SetActive(false);
                    Debug.Log("Spawn enemy pos : " + spawnPos.transform.position);
                    GameObject pawnGo = Optimizations.ObjectPool.Spawn(
                        gameSettings.youndBirdPoolItem.prefab,
                        pawnsParent,
                        spawnPos.transform.position);
                    Enemy pawn = pawnGo.GetComponent<Enemy>();
                    // The spawned enemy reports "Kill" with this parameter when it dies, so a
                    // quest can link the death to its spawn marker.
                    pawn.OnDeathQuestMessage = "Kill";
                    pawn.OnDeathQuestParameter = messageArgs.parameter;
                    GameUIManager.Instance.miniMapCanvasRenderer.SetTargetTransform(pawn.transform);
                    break;
                case "NextQuest":
                    StartQuestline();
                    break;
                case "Quest State Changed":
                    // values[1] carries the node state, so messages with fewer than two values are
                    // ignored.
                    if (messageArgs.values.Length < 2) return;
                    var questState = (QuestNodeState) messageArgs.values[1];
                    if (questState == QuestNodeState.Active)
                    {
                        //Show new node quest mark
                        var newQuests = newNodeQuests.Get();
                        // Adds each activated ID only once.
                        if (!newQuests.Contains(messageArgs.parameter))
                        {
                            newQuests.Add(messageArgs.parameter);
                            newNodeQuests.ForceSet(newQuests);
                        }
                    }

                    break;
                case "SpawnDrone":
                    var spawnPosition = GameObject.Find(messageArgs.parameter);
                    if (spawnPosition == null)
                    {
                        Debug.LogError($"GameManager -> OnMessage: SPAWN_DRONE drone spawn position [{messageArgs.parameter}] not found!");
                        return;
                    }
                    spawnPosition.SetActive(false);
                    var droneGo = Optimizations.ObjectPool.Spawn(
                        gameSettings.questDronePoolItem.prefab,
                        pawnsParent,
                        spawnPosition.transform.position);
                    GameUIManager.Instance.miniMapCanvasRenderer.SetTargetTransform(droneGo.transform);
                    break;
                case "MoveDronePosition":
                    var pointPosition = GameObject.Find(messageArgs.parameter);
                    if (pointPosition == null)
                    {
                        Debug.LogError($"GameManager -> OnMessage: MOVE_DRONE_POSITION drone move position [{messageArgs.parameter}] not found!");
                        return;
                    }
                    pointPosition.SetActive(false);
                    // Moves the first active QuestDrone found; if none exists, it logs an error
                    // and the message has no effect.
                    var questDrone = FindObjectOfType<QuestDrone>();
                    if (questDrone == null)
                    {
                        Debug.LogError($"GameManager -> OnMessage: MOVE_DRONE_POSITION quest drone not found!");
                        return;
                    }
                    questDrone.OnPositionReachMessage = "DroneReach";
                    questDrone.OnPositionReachParameter = messageArgs.parameter;
                    questDrone.SetDestination(pointPosition.transform.position);
                    break;
                case "SpawnLoot":
                    var spawnLootPosition = GameObject.Find(messageArgs.parameter);
                    if (spawnLootPosition == null)
                    {
                        Debug.LogError($"GameManager -> OnMessage: SPAWN_LOOT loot spawn [{messageArgs.parameter}] not found!");
                        return;
                    }
                    spawnLootPosition.SetActive(false);
                    // values[0] is a Resources path to the loot prefab; a null path or a failed
                    // load logs an error and spawns nothing.
                    var prefabPath = (string)messageArgs.values[0];
                    var lootPrefab = prefabPath == null ? null : (GameObject)Resources.Load(prefabPath);
                    if (lootPrefab == null)
                    {
                        Debug.LogError($"GameManager -> OnMessage: SPAWN_LOOT loot prefab [{prefabPath}] not found!");
                        return;
                    }
                    var lootGo = Optimizations.ObjectPool.Spawn(
                        lootPrefab,
                        lootContainersParent,
                        spawnLootPosition.transform.position);
                    // Renamed to the parameter, so a later TakeLoot with the same parameter finds
                    // this object through GameObject.Find.
                    lootGo.name = messageArgs.parameter;
                    var interactionHandler = lootGo.GetComponent<QuestInteractionHandler>();
                    interactionHandler.OnLootOpenedMessageParameter = messageArgs.parameter;
                    GameUIManager.Instance.miniMapCanvasRenderer.SetTargetTransform(lootGo.transform);
                    break;
                case "TakeLoot":
                    var takeLootPoition = GameObject.Find(messageArgs.parameter);
                    if (takeLootPoition == null)
                    {
                        Debug.LogError($"GameManager -> OnMessage: TAKE_LOOT quest loot [{messageArgs.parameter}] not found!");
                        return;
                    }
                    takeLootPoition.SetActive(false);
                    // Hides the taken loot and clears the player's current interaction type.
                    player.interactionType.Set(EInteractionType.None);
                    break;
                default:
                    // Any message without a case is logged as an error.
                    Debug.LogError("Unhandled message: " + messageArgs.message);
                    break;
            }
        }
    }
}
