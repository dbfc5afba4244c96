/*
 * Tracks play sessions and reports them as JSON events to the backend's stat.logger endpoint. On
 * awake it starts the local session clock, restores the last pause stamp from the analytics save
 * file and starts a loop that sends a session_temp event every minute. Pausing stores the elapsed
 * duration and pause time on the shared user data and saves them through AnalyticsSaveManager.
 * Resuming after at least pauseLimitMs reports the saved session through NotifySession and starts
 * a new one. Each event is one record in a list under its own key, serialized and sent in a POST
 * header named data.
 */
using System.Collections;
using System.Collections.Generic;
using Game.Managers;
using UnityEngine;

using System.Text;
using Garmerel.Native.Crossplatform;
using Garmerel.Utils;

/*
 * Analytics manager. Track player stats, time spent and etc
 * Singleton
*/
public class AnalyticsManager : Singleton<AnalyticsManager>
{
    /// <summary>
    /// A resume after a pause shorter than this, 300000 ms, continues the current session; a longer
    /// pause starts a new session.
    /// </summary>
    public const long pauseLimitMs = 5 * 60 * 1000; // 5 minutes

    /// <summary>
    /// Millisecond stamp at which the current session began; it is set on awake and on each new
    /// session, and durations are the current time minus this.
    /// </summary>
    private long _localSessionStart;
    /// <summary>
    /// Created once and reused on every loop iteration rather than allocated each minute.
    /// </summary>
    private readonly WaitForSeconds _waitMinute = new WaitForSeconds(60f);
    /// <summary>
    /// The single iterator made in OnAwake; ExecuteSessionTempLoop and StopSessionTempLoop both
    /// pass this same instance.
    /// </summary>
    private IEnumerator _analyticsSessionTempLoop;
    private string cachedAppVersion = string.Empty;

    protected override void OnAwake()
    {
        base.OnAwake();
        _analyticsSessionTempLoop = SessionTempLoop();
        _localSessionStart = Extensions.GetTimestampMs();

        // The saved pause stamp lets the first resume check measure against the last pause or quit
        // written to the file, even one from an earlier run; when GetSaveData returns null the
        // stamp is now, so that pause measures near zero.
        var analyticsSaveData = AnalyticsSaveManager.Instance.GetSaveData("sessionData");
        if (analyticsSaveData != null)
        {
            AuthenticationManager.Instance.UserData.pauseEnterStamp = System.Convert.ToInt64(analyticsSaveData["pauseEnterStamp"]);
        }
        else
        {
            AuthenticationManager.Instance.UserData.pauseEnterStamp = Extensions.GetTimestampMs();
        }

        // Starts the session_temp loop; its first event goes out one minute from now.
        ExecuteSessionTempLoop();
    }

    private void OnApplicationQuit()
    {
        // Quit records the same duration and pause stamp as a pause, so the file holds this
        // session's length and end time for the next run.
        AuthenticationManager.Instance.UserData.duration = Extensions.GetTimestampMs() - _localSessionStart;
        AuthenticationManager.Instance.UserData.pauseEnterStamp = Extensions.GetTimestampMs();

        AnalyticsSaveManager.Instance.Save();
    }

    private void OnApplicationPause(bool pauseStatus)
    {
        // Entering pause writes the elapsed session length and the pause time to user data before
        // saving, so NotifySession can later report them from the file.
        if (pauseStatus)
        {
            AuthenticationManager.Instance.UserData.duration = Extensions.GetTimestampMs() - _localSessionStart;
            AuthenticationManager.Instance.UserData.pauseEnterStamp = Extensions.GetTimestampMs();

            AnalyticsSaveManager.Instance.Save();
        }
        else
        {
            // Example: paused at 1000000 ms and resumed at 1200000 ms gives 200000, under the
            // 300000 limit, so the session continues; resuming at 1400000 gives 400000 and starts
            // a new one.
            var pauseDuration = Extensions.GetTimestampMs() - AuthenticationManager.Instance.UserData.pauseEnterStamp;

            Debug.Log("Pause ms : " + pauseDuration);
            if (pauseDuration < pauseLimitMs)
            {
                Debug.Log("AnalyticsManager: Current session");
            }
            else
            {
                Debug.Log("AnalyticsManager: New session");

                // The clock is reset before the report, and NotifySession takes the finished
                // session's duration and id from the save file, not from this field.
                _localSessionStart = Extensions.GetTimestampMs();
                NotifySession();

                // The increment comes after NotifySession, whose session_id is read from the file
                // as saved at the pause, so the report carries the old number.
                if (!string.IsNullOrEmpty(AuthenticationManager.Instance.UserData.platformId))
                {
                    AuthenticationManager.Instance.UserData.sessionId++;
                }
            }
        }
    }

    private string GetAppVersion()
    {
        // Built once: dots are removed from the bundle version and the version code is appended,
        // so 1.2.3 with code 45 gives 12345. If that result is empty it is rebuilt on every call.
        if (cachedAppVersion == string.Empty)
        {
            cachedAppVersion = DeviceInfo.BundleVersion.Replace(".", string.Empty) + DeviceInfo.VersionCode;
        }

        return cachedAppVersion;
    }

    /*
     * Save authorize stat.logger event
     */
    public void NotifyAuthorize()
    {
        // The endpoint is the api URL with stat.logger appended directly; no separator is added
        // between them.
        StringBuilder namedRequest = new StringBuilder();
        namedRequest.Append(App.Instance.BackendSettings.apiUrl);
        namedRequest.Append("stat.logger");

        var url = namedRequest.ToString();

        Dictionary<string, string> headers = new Dictionary<string, string>();
        Dictionary<string, object> bodyArray = new Dictionary<string, object>();
        List<object> list = new List<object>();
        Dictionary<string, object> statsDetail = new Dictionary<string, object>();

        // Server fields come from the stamps kept in user data, while the client fields below use
        // the device clock at the moment of sending.
        statsDetail["server_date"] = Extensions.JavaTimeStampToMysqlDate(AuthenticationManager.Instance.UserData.serverAuthorizeStamp);
        statsDetail["server_stamp"] = Extensions.JavaTimeStampToMysqlDateTime(AuthenticationManager.Instance.UserData.serverAuthorizeStamp);
        statsDetail["register_stamp"] = Extensions.JavaTimeStampToMysqlDateTime(AuthenticationManager.Instance.UserData.serverRegisterStamp);
        statsDetail["platform_id"] = AuthenticationManager.Instance.UserData.platformId;
        statsDetail["session_id"] = AuthenticationManager.Instance.UserData.sessionId;
        statsDetail["ip"] = AuthenticationManager.Instance.UserData.ip;
        statsDetail["country"] = AuthenticationManager.Instance.UserData.country;
        statsDetail["city"] = AuthenticationManager.Instance.UserData.city;

        statsDetail["client_date"] = Extensions.JavaTimeStampToMysqlDate(Extensions.GetTimestampMs());
        statsDetail["client_stamp"] = Extensions.JavaTimeStampToMysqlDateTime(Extensions.GetTimestampMs());
        statsDetail["client_version"] = GetAppVersion();

        list.Add(statsDetail);

        // The body is keyed by event type, here authorize, with a list holding the single record.
        bodyArray["authorize"] = list;

        var data = fastJSON.JSON.ToJSON(bodyArray);
        Debug.Log("Send authorize stat.logger event: " + data);

        // The JSON travels in a request header named data, not in a request body.
        headers["data"] = data;

        HttpClient.Instance.SendPostRequest(url, headers, OnSuccess, OnError, true);
    }

    /*
     * Save session stat.logger event
     */
    public void NotifySession()
    {
        StringBuilder namedRequest = new StringBuilder();

        namedRequest.Append(App.Instance.BackendSettings.apiUrl);
        namedRequest.Append("stat.logger");
        var url = namedRequest.ToString();

        Dictionary<string, string> headers = new Dictionary<string, string>();
        Dictionary<string, object> bodyArray = new Dictionary<string, object>();
        List<object> list = new List<object>();
        Dictionary<string, object> statsDetail = new Dictionary<string, object>();

        // This event describes the session that ended, so platform, session id and duration come
        // from the file written at the last pause or quit; without saved data nothing is sent.
        var analyticsData = AnalyticsSaveManager.Instance.GetSaveData("sessionData");
        if (analyticsData == null)
        {
            Debug.Log("Can't load prev session analytics data");
            return;
        }

        statsDetail["server_date"] = Extensions.JavaTimeStampToMysqlDate(AuthenticationManager.Instance.UserData.serverAuthorizeStamp);
        statsDetail["server_stamp"] = Extensions.JavaTimeStampToMysqlDateTime(AuthenticationManager.Instance.UserData.serverAuthorizeStamp);
        statsDetail["register_stamp"] = Extensions.JavaTimeStampToMysqlDateTime(AuthenticationManager.Instance.UserData.serverRegisterStamp);
        statsDetail["platform_id"] = (string)analyticsData["platform_id"];
        statsDetail["session_id"] = System.Convert.ToUInt32(analyticsData["session_id"]);
        statsDetail["client_date"] = Extensions.JavaTimeStampToMysqlDate(Extensions.GetTimestampMs());
        statsDetail["client_stamp"] = Extensions.JavaTimeStampToMysqlDateTime(Extensions.GetTimestampMs());
        statsDetail["duration"] = System.Convert.ToInt64(analyticsData["duration"]);
        statsDetail["ip"] = AuthenticationManager.Instance.UserData.ip;
        statsDetail["country"] = AuthenticationManager.Instance.UserData.country;
        statsDetail["city"] = AuthenticationManager.Instance.UserData.city;
        statsDetail["client_version"] = GetAppVersion();

        list.Add(statsDetail);

        bodyArray["sessions"] = list;

        var data = fastJSON.JSON.ToJSON(bodyArray);
        Debug.Log("Send sessions stat.logger event: " + data);

        headers["data"] = data;

        HttpClient.Instance.SendPostRequest(url, headers, OnSuccess, OnError, true);
    }

    /*
     * Save session_temp stat.logger event
     */
    public void NotifySessionTemp()
    {
        StringBuilder namedRequest = new StringBuilder();

        namedRequest.Append(App.Instance.BackendSettings.apiUrl);
        namedRequest.Append("stat.logger");
        var url = namedRequest.ToString();

        Dictionary<string, string> headers = new Dictionary<string, string>();
        Dictionary<string, object> bodyArray = new Dictionary<string, object>();
        List<object> list = new List<object>();
        Dictionary<string, object> statsDetail = new Dictionary<string, object>();


        // Unlike NotifySession, every field here is live: identifiers come from the current user
        // data and the duration is measured now, so repeated calls within one session report a
        // growing duration.
        statsDetail["server_date"] = Extensions.JavaTimeStampToMysqlDate(AuthenticationManager.Instance.UserData.serverAuthorizeStamp);
        statsDetail["server_stamp"] = Extensions.JavaTimeStampToMysqlDateTime(AuthenticationManager.Instance.UserData.serverAuthorizeStamp);
        statsDetail["register_stamp"] = Extensions.JavaTimeStampToMysqlDateTime(AuthenticationManager.Instance.UserData.serverRegisterStamp);
        statsDetail["platform_id"] = AuthenticationManager.Instance.UserData.platformId;
        statsDetail["session_id"] = AuthenticationManager.Instance.UserData.sessionId;
        statsDetail["client_date"] = Extensions.JavaTimeStampToMysqlDate(Extensions.GetTimestampMs());
        statsDetail["client_stamp"] = Extensions.JavaTimeStampToMysqlDateTime(Extensions.GetTimestampMs());
        // The duration is the time since the local session start, as at a pause or quit.
        statsDetail["duration"] = Extensions.GetTimestampMs() - _localSessionStart;
        statsDetail["ip"] = AuthenticationManager.Instance.UserData.ip;
        statsDetail["country"] = AuthenticationManager.Instance.UserData.country;
        statsDetail["city"] = AuthenticationManager.Instance.UserData.city;
        statsDetail["client_version"] = GetAppVersion();

        list.Add(statsDetail);

        bodyArray["session_temp"] = list;

        var data = fastJSON.JSON.ToJSON(bodyArray);
        Debug.Log("Send sessions stat.logger event: " + data);

        headers["data"] = data;

        HttpClient.Instance.SendPostRequest(url, headers, OnSuccess, OnError, true);
    }

    /* 
     * Send temp stat.logger
     */
    private IEnumerator SessionTempLoop()
    {
        // Runs until stopped: it waits one minute and then sends a session_temp event, so nothing
        // is sent before the first full minute.
        while (true)
        {
            yield return _waitMinute;

            NotifySessionTemp();
        }
    }

    public void ExecuteSessionTempLoop()
    {
        // Because the same iterator is reused, starting after a stop continues the existing loop
        // instead of creating a new one.
        StartCoroutine(_analyticsSessionTempLoop);
    }

    public void StopSessionTempLoop()
    {
        StopCoroutine(_analyticsSessionTempLoop);
    }

    private void OnSuccess(string response)
    {
        Debug.Log("OnSuccess Analytics : " + response);
    }

    private void OnError(string response)
    {
        // Error callbacks with a null or empty response are not logged.
        if (!string.IsNullOrEmpty(response))
        {
            Debug.Log("OnError Analytics : " + response);
        }
    }
}
