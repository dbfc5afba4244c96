using System.Collections.Generic;
using Garmerel.Utils;

/// <summary>
/// Plain stand-in for the sign-in service, which is not part of the scripts: no sign-in happens,
/// it only holds the user and session data the analytics code reads and writes.
/// </summary>
public class AuthenticationManager : Singleton<AuthenticationManager>
{
    private readonly UserData _userData = new UserData();

    public UserData UserData => _userData;
}

/// <summary>
/// The signed-in user and the current session; stamps are in milliseconds.
/// </summary>
public class UserData : ISerializableEntity
{
    public string platformId = string.Empty;
    public uint sessionId;
    public string ip = string.Empty;
    public string country = string.Empty;
    public string city = string.Empty;
    public long serverAuthorizeStamp;
    public long serverRegisterStamp;
    public long pauseEnterStamp;
    public long duration;

    public Dictionary<string, object> Serialize()
    {
        var data = new Dictionary<string, object>();
        data["platformId"] = platformId;
        data["sessionId"] = sessionId;
        data["ip"] = ip;
        data["country"] = country;
        data["city"] = city;
        data["serverAuthorizeStamp"] = serverAuthorizeStamp;
        data["serverRegisterStamp"] = serverRegisterStamp;
        data["pauseEnterStamp"] = pauseEnterStamp;
        data["duration"] = duration;
        return data;
    }
}
