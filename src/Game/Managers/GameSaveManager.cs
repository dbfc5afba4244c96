/*
 * Writes the game state into one JSON file under Application.persistentDataPath and reads sections
 * of it back. SaveToFile gathers five sections from other singletons: player, quests, inventory,
 * quest metadata and buildings. It keys them by section name, serializes them with fastJSON and
 * writes the text. Saving happens when the app pauses, when it quits and on ForceSave. GetSaveData
 * rereads and parses the whole file on every call and returns one section. It returns null when
 * the file is missing, empty or unparsable, which GameManager's loaders treat as no save.
 */
using System;
using System.Collections.Generic;
using System.IO;
using EasyBuildSystem.Scripts.Storage;
using Garmerel.Utils;
using UnityEngine;
using fastJSON;

namespace Game.Managers
{
    public class GameSaveManager : Singleton<GameSaveManager>
    {
        [SerializeField] private BuildStorage _ebsStorage;
        public BuildStorage EbsStorage => _ebsStorage;

        private string _filePath;

        protected override void OnAwake()
        {
            base.OnAwake();
            // Every save and read uses this path, so it has to be set before either runs.
            _filePath = Path.Combine(Application.persistentDataPath, "_gameBeta1012.data");
        }

        private void OnApplicationPause(bool isPaused)
        {
            // Saves only when pausing, not when resuming.
            if (isPaused)
            {
                SaveToFile(_filePath);
            }
        }

        private void OnApplicationQuit()
        {
            SaveToFile(_filePath);
        }

        private void SaveToFile(string filePath)
        {
            var saveData = new Dictionary<string, object>();
            // Requires GameManager.Instance.player to be spawned already; saving before
            // GameManager.Start has run would fail here.
            var playerData = GameManager.Instance.player.Serialize();

            var questData = new Dictionary<string, object>();
            var questRecord = PixelCrushers.SaveSystem.RecordSavedGameData();
            // The quest record is stored as a serialized string and read back by LoadQuestSaveData
            // under the same key.
            questData["questRecord"] = PixelCrushers.SaveSystem.Serialize(questRecord);

            var inventoryData = GameUIManager.Instance.UiInventory.Serialize();

            var questMetadata = QuestMetadataManager.Instance.Serialize();

            var buildingData = new Dictionary<string, object>();
            buildingData["buildingRecord"] = _ebsStorage.GetRawData();

            saveData["playerData"] = playerData;
            saveData["questData"] = questData;
            saveData["inventoryData"] = inventoryData;
            saveData["questMetadata"] = questMetadata;
            saveData["buildingData"] = buildingData;

            var saveToJsonString = JSON.ToJSON(saveData);
            // A write failure is only logged, and the inventory save below still runs.
            try
            {
                File.WriteAllText(filePath, saveToJsonString);
            }
            catch (Exception e)
            {
                Debug.LogError("GameSaveManager SaveToFile exception : " + e);
            }

            GameUIManager.Instance.UiInventory.saveSystem.SaveInventory();
        }

        public void ForceSave()
        {
            SaveToFile(_filePath);
        }

        private string ReadFromFile(string filePath)
        {
            if (File.Exists(filePath))
            {
                return File.ReadAllText(filePath);
            }

            // A missing file yields an empty string, which makes GetSaveData return null.
            return string.Empty;
        }

        private Dictionary<string, object> GetData(string json)
        {
            try
            {
                return (Dictionary<string, object>) JSON.Parse(json);
            }
            catch (Exception e)
            {
                // A parse failure is logged and returns null rather than throwing to the caller.
                Debug.LogError("GameSaveManager GetSaveData exception : " + e);
                return null;
            }
        }

        public Dictionary<string, object> GetSaveData(string dataType)
        {
            var jsonData = ReadFromFile(_filePath);
            Debug.Log("Read GameSaveManager : " + jsonData);
            if (string.IsNullOrEmpty(jsonData)) return null;
            var data = GetData(jsonData);
            if (data == null) return null;
            // A section name absent from the saved dictionary makes the Dictionary indexer throw
            // KeyNotFoundException.
            return (Dictionary<string, object>) data[dataType];
        }
    }
}
