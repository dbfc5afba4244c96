/*
 * Saves the app's serialized state as JSON under the key videoData in a file under the persistent
 * data path, and reads sections back by key. Saving happens when the app pauses, when it quits and
 * on ForceSave; resuming does not write. The path is set in OnAwake, so every save and read
 * depends on it having run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Garmerel.Utils;
using UnityEngine;

namespace Game.Managers
{
    public class AppSaveManager : Singleton<AppSaveManager>
    {
        private string _filePath;

        protected override void OnAwake()
        {
            base.OnAwake();

            _filePath = Path.Combine(Application.persistentDataPath, "_app.data");
        }
        
        private void OnApplicationPause(bool isPaused)
        {
            // Only the move into pause saves; the resume call with false is ignored.
            if (isPaused)
            {
                SaveToFile(_filePath);
            }
        }

        private void OnApplicationQuit()
        {
            SaveToFile(_filePath);
        }

        public void ForceSave()
        {
            SaveToFile(_filePath);
        }

        private void SaveToFile(string filePath)
        {
            Dictionary<string, object> saveData = new Dictionary<string, object>();

            var appDataDictionary = App.Instance.Serialize();
            saveData["videoData"] = appDataDictionary;

            string jsonData = fastJSON.JSON.ToJSON(saveData);
            try
            {
               // The file is overwritten whole; exceptions are logged and not rethrown.
               File.WriteAllText(filePath, jsonData);
            }
            catch (Exception e)
            {
                Debug.LogError("AppSaveManager SaveToFile exception : " + e);
            }
        }

        private string ReadFromFile(string filePath)
        {
            if (File.Exists(filePath))
            {
                return File.ReadAllText(filePath);
            }
            else
            {
                return string.Empty;
            }
        }

        private Dictionary<string, object> GetData(string json)
        {
            try
            {
                return (Dictionary<string, object>)fastJSON.JSON.Parse(json);
            }
            catch (Exception exception)
            {
                Debug.LogError("AppSaveManager GetSaveData exception : " + exception);
            }

            return null;
        }

        public Dictionary<string, object> GetSaveData(string dataType)
        {
            string data = ReadFromFile(_filePath);

            Debug.Log("Read AppSaveManager : " + data);

            // A missing or empty file yields null, so callers must handle having no saved app
            // data.
            if (string.IsNullOrEmpty(data))
            {
                return null;
            }

            var jsonData = GetData(data);
            var saveData = (Dictionary<string, object>)jsonData[dataType];
            return saveData;
        }
    }
}
