/*
 * Persists a JSON snapshot of the shared user data and the current session fields to a file under
 * the persistent data path, and reads sections of it back by key. The path is set in OnAwake, so
 * Save and GetSaveData depend on it having run. The file has two top-level keys, userData and
 * sessionData; AnalyticsManager reads sessionData on awake and when it reports a finished session.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Garmerel.Utils;
using UnityEngine;

namespace Game.Managers
{
    public class AnalyticsSaveManager : Singleton<AnalyticsSaveManager>
    {
        private string _filePath;

        protected override void OnAwake()
        {
            base.OnAwake();

            _filePath = Path.Combine(Application.persistentDataPath, "_analyticsBeta.data");
        }

        public void Save()
        {
            SaveToFile(_filePath);
        }

        private void SaveToFile(string filePath)
        {
            Dictionary<string, object> saveData = new Dictionary<string, object>();

            var userDataDictionary = AuthenticationManager.Instance.UserData.Serialize();
            saveData["userData"] = userDataDictionary;

            Dictionary<string, object> analyticsDataDictionary = new Dictionary<string, object>();

            // Both date and stamp hold the raw server authorize stamp, while the client fields
            // hold the current device time in milliseconds.
            analyticsDataDictionary["date"] = AuthenticationManager.Instance.UserData.serverAuthorizeStamp;
            analyticsDataDictionary["stamp"] = AuthenticationManager.Instance.UserData.serverAuthorizeStamp;
            analyticsDataDictionary["register_stamp"] = AuthenticationManager.Instance.UserData.serverRegisterStamp;
            analyticsDataDictionary["platform_id"] = AuthenticationManager.Instance.UserData.platformId;
            analyticsDataDictionary["session_id"] = AuthenticationManager.Instance.UserData.sessionId;
            analyticsDataDictionary["client_date"] = Extensions.GetTimestampMs();
            analyticsDataDictionary["client_stamp"] = Extensions.GetTimestampMs();
            analyticsDataDictionary["duration"] = AuthenticationManager.Instance.UserData.duration;
            // Read back by AnalyticsManager on awake to time a pause that spans a restart.
            analyticsDataDictionary["pauseEnterStamp"] = AuthenticationManager.Instance.UserData.pauseEnterStamp;

            saveData["sessionData"] = analyticsDataDictionary;

            string jsonData = fastJSON.JSON.ToJSON(saveData);
            try
            {
                // Each save replaces the whole file; any exception is logged and not rethrown.
                File.WriteAllText(filePath, jsonData);
            }
            catch (Exception e)
            {
                Debug.LogError("AnalyticsSaveManager SaveToFile exception : " + e);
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
                // A missing file is treated like an empty one, which GetSaveData turns into null.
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
                Debug.LogError("AnalyticsSaveManager GetSaveData exception : " + exception);
            }

            return null;
        }

        public Dictionary<string, object> GetSaveData(string dataType)
        {
            // Every call rereads and reparses the file, so it reflects the last Save even within
            // the same run.
            string data = ReadFromFile(_filePath);

            Debug.Log("Read AnalyticsSaveManager : " + data);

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
