/*
 * Keeps settings in a dictionary in memory, keyed by a 32-bit hash of each name, and stores them
 * through PlatformUtils as one binary file. LoadPunkPlayerPrefs must run before Get calls can see
 * saved values. Set calls change only memory until Save writes everything out. Each record is a
 * 4-byte key, a type byte and a payload, written by SaveObjToBytes and read back by BytesToObject.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using System.Text;
using System.Security.Cryptography;
using Steamworks;
using I2.Loc;


public static class PunkPlayerPrefs
{
    /// <summary>
    /// Values are boxed as int, float, string or whatever the file held; Get casts must match the
    /// stored type exactly or they throw.
    /// </summary>
    private static readonly Dictionary<int, object> Loaded = new Dictionary<int, object>();
    private static readonly bool UseCustom = true;

    private static MD5 hasher;
    private const int KEY_BYTESIZE = 4;
    static bool _hasLoaded = false;
    public const string FileName = "punkplayerprefs.dat";

    public static void LoadPunkPlayerPrefs()
    {
        Debug.Log("Calling custom player prefs..., hasLoaded: " + _hasLoaded);
        if (_hasLoaded)
            return;

        Debug.Log("Load custom player prefs...");

        // Set before loading, so a failed load is not retried later in the session.
        _hasLoaded = true;


        PlatformUtils.LoadFileData(FileName, LoadFromBytes, FailedToLoad);
    }

    static void FailedToLoad()
    {
        Debug.LogWarning("Failed to load custom player prefs");

        Loaded.Clear();

        LocalizationManager.CurrentLanguage = LocalizationManager.GetCurrentDeviceLanguage();
        // Picks the first language of source 0 whose name contains the device language, ignoring
        // case, and stores its index as Language.
        for (int i = 0; i < (LocalizationManager.Sources[0]).GetLanguages(true).Count; i++)
        {
            var language = (LocalizationManager.Sources[0]).GetLanguages(true)[i];

            if (language.ToLower().Contains(LocalizationManager.CurrentLanguage.ToLower()))
            {
                Debug.Log("Default language SET " + language);
                SetInt("Language", i);
                break;
            }

        }
    }


    static void LoadFromBytes(byte[] data)
    {
        Debug.Log("Loaded Custom prefs: data.length=" + data.Length);
        try
        {
            int index = 0;
            // A record needs at least one byte after its 4-byte key. Reading stops at the first
            // unknown type byte, and entries read before it, or before a truncated record throws,
            // stay loaded.
            while (index + KEY_BYTESIZE < data.Length)
            {
                var k = BitConverter.ToInt32(data, index);
                index += KEY_BYTESIZE;
                var success = BytesToObject(data, out object v, ref index);
                if (!success)
                {
                    Debug.LogError("Tried to load unknown type for property " + k);
                    break;
                }
                Loaded[k] = v;
            }
        }
        catch (ArgumentException e)
        {
            Debug.LogError(e);
        }
        catch (IndexOutOfRangeException e)
        {
            Debug.LogError(e);
        }
    }

    public static void SetInt(string property, int value)
    {
        if (UseCustom)
        {

            // Overwrites any earlier value, of any type, stored under the same hashed name.
            Loaded[Hash(property)] = value;
        }
        else
        {
            PlayerPrefs.SetInt("" + property, value);
        }
    }
    public static void SetFloat(string property, float value)
    {
        if (UseCustom)
        {
            Loaded[Hash(property)] = value;
        }
        else
        {
            PlayerPrefs.SetFloat("" + property, value);
        }
    }
    public static void SetString(string property, string value)
    {
        if (UseCustom)
        {
            Loaded[Hash(property)] = value;
        }
        else
        {
            PlayerPrefs.SetString("" + property, value);
        }
    }

    public static int GetInt(string property, int defaultValue = 0)
    {
        if (UseCustom)
        {
            // For example, after SetFloat on a name, GetInt on that name throws
            // InvalidCastException instead of returning the default.
            return Loaded.ContainsKey(Hash(property)) ? (int)Loaded[Hash(property)] : defaultValue;
        }
        return PlayerPrefs.GetInt("" + property, defaultValue);
    }
    public static string GetString(string property, string defaultValue)
    {
        if (UseCustom)
        {
            return Loaded.ContainsKey(Hash(property)) ? (string)Loaded[Hash(property)] : defaultValue;
        }
        return PlayerPrefs.GetString("" + property, defaultValue);
    }
    public static float GetFloat(string property, float defaultValue = default(float))
    {

        if (UseCustom)
        {
            return Loaded.ContainsKey(Hash(property)) ? (float)Loaded[Hash(property)] : defaultValue;
        }
        return PlayerPrefs.GetFloat("" + property, defaultValue);
    }


    public static bool HasKey(string property)
    {
        if (UseCustom)
        {
            return Loaded.ContainsKey(Hash(property));
        }
        return PlayerPrefs.HasKey("" + property);
    }

    public static void Save(Action onComplete = null)
    {
        if (UseCustom)
        {
            // onComplete runs after the write attempt whether or not it succeeded.
            PlatformUtils.SaveFileData(ToBytes(), FileName, (b) => { Debug.Log(b ? "Saved customPlayerPrefs" : "FAILED TO SAVE CUSTOM PLAYER PREFS"); onComplete?.Invoke(); });
            return;
        }
        PlayerPrefs.Save();
    }

    static byte[] ToBytes()
    {
        List<byte> fByteList = new List<byte>();
        foreach (var item in Loaded)
        {
            // Keys and numbers go through BitConverter, so their byte order is the machine's.
            fByteList.AddRange(BitConverter.GetBytes(item.Key));
            SaveObjToBytes(fByteList, item.Value);
        }
        return fByteList.ToArray();
    }


    public static void SaveObjToBytes(List<byte> data, object obj)
    {
        if (obj == null)
        {
            data.Add(1);
        }
        else if (obj is int)
        {
            data.Add(2);
            data.AddRange(BitConverter.GetBytes((int)obj));
        }
        else if (obj is string)
        {
            data.Add(3);
            // The length is the UTF-16 byte count in two bytes: "ab" is written as type 3, length
            // 4 and then 4 bytes, 7 bytes after the key.
            data.AddRange(BitConverter.GetBytes((ushort)Encoding.Unicode.GetByteCount((string)obj)));
            data.AddRange(Encoding.Unicode.GetBytes((string)obj));
        }
        else if (obj is float)
        {
            data.Add(4);
            data.AddRange(BitConverter.GetBytes((float)obj));
        }
        else if (obj is bool)
        {
            data.Add(5);
            data.AddRange(BitConverter.GetBytes((bool)obj));

        }
        else
        {
            Debug.LogWarning("Saving unknown gamesetting type");
            // Type 255 has no payload, so the value reads back as null.
            data.Add(255);
        }
    }
    public static bool BytesToObject(byte[] data, out object result, ref int index)
    {
        // Reads the type byte, then moves index past exactly the payload that SaveObjToBytes wrote
        // for that type, so the next record starts right after it.
        var type = data[index]; index += 1;
        bool success = true;
        result = null;

        switch (type)
        {
            case 1:
                result = null;
                break;
            case 2:
                result = BitConverter.ToInt32(data, index);
                index += 4;
                break;
            case 3:
                var length = (int)BitConverter.ToUInt16(data, index);
                index += 2;
                result = Encoding.Unicode.GetString(data, index, length);
                index += length;
                break;
            case 4:
                result = BitConverter.ToSingle(data, index);
                index += 4;
                break;
            case 5:
                // ToBoolean treats any nonzero byte as true.
                result = BitConverter.ToBoolean(data, index);
                index++;
                break;
            case 255:
                break;
            default:
                Debug.LogError("Tried to load unknown type " + type);
                success = false;
                break;
        }
        return success;
    }

    static int Hash(string key)
    {
        if (hasher == null)
        {
            // Created once, on first use, and reused for every hash.
            hasher = MD5.Create();
        }

        byte[] hashed = hasher.ComputeHash(Encoding.UTF8.GetBytes(key));
        // Uses the first 4 digest bytes, so two names whose digests share those bytes would share
        // one entry.
        return BitConverter.ToInt32(hashed, 0);
    }
}
