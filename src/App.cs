using System.Collections.Generic;
using Game.Managers;
using Game.Settings;
using Garmerel.Utils;
using UnityEngine;

/// <summary>
/// The app-wide object: its user and backend settings, and a host for coroutines that must
/// outlive the views that start them. The user settings are saved by AppSaveManager under
/// "videoData" and put back when the app starts.
/// </summary>
public class App : Singleton<App>
{
    [SerializeField] private UserSettings _userSettings;
    [SerializeField] private BackendSettings _backendSettings;

    public UserSettings UserSettings => _userSettings;
    public BackendSettings BackendSettings => _backendSettings;

    private void Start()
    {
        var appData = AppSaveManager.Instance.GetSaveData("videoData");
        if (appData != null)
        {
            _userSettings.isShadowsOn = (bool) appData["isShadowsOn"];
            _userSettings.isPostProcessingOn = (bool) appData["isPostProcessingOn"];
        }
    }

    public Dictionary<string, object> Serialize()
    {
        var data = new Dictionary<string, object>();
        data["isShadowsOn"] = _userSettings.isShadowsOn;
        data["isPostProcessingOn"] = _userSettings.isPostProcessingOn;
        return data;
    }
}
