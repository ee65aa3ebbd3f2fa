using System;
using System.IO;
using UnityEngine;
using Steamworks;
using InControl;
#if !UNITY_SWITCH && !UNITY_PS4
public static class PlatformUtils
{
    public const int BetaID = 324480;
    static bool _usingSteam;
    public static bool NinOnline = false;

    public static string DefaultUserName
    {
        get
        {
            if (SteamManager.Initialized)
            {
                return SteamFriends.GetPersonaName();
            }

            return "DefaultUserName";
        }
    }

    static bool? _conventionSettingsOverride = default;
    public static bool ConventionSettings
    {
        get
        {
            if (!_conventionSettingsOverride.HasValue)
            {
                return !Application.CanStreamedLevelBeLoaded("GlobalMenu");
            }
            else
            {
                return _conventionSettingsOverride.Value;
            }
        }
        set
        {
            _conventionSettingsOverride = value;
        }
    }



    public static void LoadFileData(string fileName, Action<byte[]> onLoadSuccess, Action onLoadFail = null)
    {
        if (SteamManager.Initialized && SteamRemoteStorage.IsCloudEnabledForApp())
        {
            if (SteamRemoteStorage.FileExists(fileName))
            {
                _usingSteam = true;
                var fileSize = SteamRemoteStorage.GetFileSize(fileName);
                var buff = new byte[fileSize];
                var successSize = SteamRemoteStorage.FileRead(fileName, buff, fileSize);
                Debug.Log("Expecting " + fileSize + " bytes, found " + successSize);
                if (successSize == fileSize) onLoadSuccess(buff);
                else onLoadFail?.Invoke();
                return;
            }

        }
        else if (_usingSteam)
        {
            Debug.LogError("Used steam previously, no longer using steam");
        }

        if (!File.Exists(fileName))
        {
            onLoadFail?.Invoke();
            return;
        }

        Debug.Log("Loading non-steam file " + fileName);

        var fs = File.OpenRead(fileName);
        byte[] data = new byte[fs.Length];
        fs.Read(data, 0, (int)fs.Length);
        fs.Close();
        onLoadSuccess(data);
    }

    static public int PrimaryUserJoystickID = int.MaxValue;
    static InputDevice _primaryUserController;

    public static InputDevice PrimaryUserController
    {
        get
        {
            return _primaryUserController;
        }
        set
        {
            _primaryUserController = value;

            if (_primaryUserController != InputDevice.Null && _primaryUserController != null && _primaryUserController is UnityInputDevice)
            {
                PrimaryUserJoystickID = (_primaryUserController as UnityInputDevice).JoystickId;
            }
        }
    }

    public static bool PrimaryUserControllerIsSet
    {
        get
        {
            return PrimaryUserController != InputDevice.Null && PrimaryUserController != null;
        }
    }

    public static void LogVerbose(string msg)
    {
        Debug.Log(msg);
    }

    public static void LogVeryVerbose(string msg)
    {
        Debug.Log(msg);
    }

    public static void Log(string msg)
    {
        Debug.Log(msg);
    }

    public static void SaveFileData(byte[] byteArray, string fileName, Action<bool> onComplete = null)
    {
        if (SteamManager.Initialized && SteamRemoteStorage.IsCloudEnabledForApp())
        {
            _usingSteam = true;
            Debug.Log("Writing " + byteArray.Length + " bytes to Steam Cloud");
            var success = SteamRemoteStorage.FileWrite(fileName, byteArray, byteArray.Length);
            Debug.Log("File writing successful- " + success);

            onComplete?.Invoke(success);
            return;
        }
        else if (_usingSteam)
        {
            Debug.LogError("Used steam previously, no longer using steam");
        }

        Debug.Log("Saving non-steam file " + fileName);

        FileStream fs = File.Create(fileName);
        fs.Write(byteArray, 0, byteArray.Length);
        fs.Close();

        onComplete?.Invoke(true);
    }

}
#endif
