/*
 * Stores preference values in one dictionary keyed by a 4-byte hash of each property name and
 * writes it to a single file through PlatformUtils instead of PlayerPrefs. LoadVPrefs reads the
 * file once and decodes it with BytesToObject; Save encodes the dictionary with ToBytes and
 * SaveObjToBytes. Each record is a 4-byte key, a 1-byte type tag and the value's bytes, all in
 * BitConverter's machine byte order. Setters and getters only touch the in-memory dictionary, so
 * changes reach disk only when Save is called.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

/// <summary>
/// This class works exactly like playerprefs but with a in-memory file that gets
/// written to the disk instead of the registery. The setter and save methods
/// work exactly like playerprefs.
/// 
/// Note: Can only save strings, ints, bools and floats.
/// </summary>
namespace Vanadium
{
    public class VPrefs : MonoBehaviour
    {
        /// <summary>
        /// Maps the hashed property name to a boxed int, float, string, bool or null.
        /// </summary>
        private static readonly Dictionary<int, object> Loaded = new Dictionary<int, object>();
        private static MD5 hasher;
        private const int KEY_BYTESIZE = 4;

        /// <summary>
        /// If you set this to false, it will just use the playerprefs system for
        /// loading and saving.  This will not obsfucate the playerprefs.
        /// </summary>
        private static readonly bool UseCustom = true;

        /// <summary>
        /// Where the file gets saved!
        /// </summary>
        public const string FileName = "Vprefs.dat";

        private static bool _hasLoaded;

        public static void LoadVPrefs()
        {
            if (_hasLoaded)
                return;

            // Set before loading starts, so later calls return even if the load failed.
            _hasLoaded = true;
            PlatformUtils.LoadFileData(FileName, LoadFromBytes, FailedToLoad);
        }

        private static void FailedToLoad()
        {
            // A failed load leaves an empty store, so every getter returns its default.
            Loaded.Clear();
        }

        private static void LoadFromBytes(byte[] data)
        {
            try
            {
                // loop and load! realtively simple 
                int index = 0;
                // Needs a key plus at least one tag byte; a 9-byte file holding one int reads key
                // 0-3, tag 4, value 5-8, then stops at index 9.
                while (index + KEY_BYTESIZE < data.Length)
                {
                    int key = BitConverter.ToInt32(data, index);
                    index += KEY_BYTESIZE;
                    object obj;
                    bool success = BytesToObject(data, out obj, ref index);
                    // An unknown tag stops decoding but keeps the entries already read.
                    if (!success)
                        break;
                    else
                        Loaded[key] = obj;
                }
            }
            catch (ArgumentException ae)
            {
                Debug.LogError(ae);
            }
            catch (IndexOutOfRangeException ioore)
            {
                Debug.LogError(ioore);
            }
        }

        /// <summary>
        /// PlayerPrefs Handling..
        /// </summary>
        public static void SetInt(string property, int value)
        {
            if (UseCustom)
                Loaded[Hash(property)] = value;
            else
                PlayerPrefs.SetInt(property, value);
        }

        public static void SetFloat(string property, float value)
        {
            if (UseCustom)
                Loaded[Hash(property)] = value;
            else
                PlayerPrefs.SetFloat(property, value);
        }
        public static void SetString(string property, string value)
        {
            if (UseCustom)
                Loaded[Hash(property)] = value;
            else
                PlayerPrefs.SetString(property, value);
        }

        public static int GetInt(string property, int defaultValue = 0)
        {
            if (UseCustom)
                return Loaded.ContainsKey(Hash(property)) ? (int)Loaded[Hash(property)] : defaultValue;
            else
                return PlayerPrefs.GetInt(property, defaultValue);
        }
        public static string GetString(string property, string defaultValue)
        {
            if (UseCustom)
                return Loaded.ContainsKey(Hash(property)) ? (string)Loaded[Hash(property)] : defaultValue;
            else
                return PlayerPrefs.GetString(property, defaultValue);
        }

        public static float GetFloat(string property, float defaultValue = 0)
        {
            if (UseCustom)
                return Loaded.ContainsKey(Hash(property)) ? (float)Loaded[Hash(property)] : defaultValue;
            else
                return PlayerPrefs.GetFloat(property, defaultValue);
        }

        public static bool HasKey(string property)
        {
            if (UseCustom)
                return Loaded.ContainsKey(Hash(property));
            else
                return PlayerPrefs.HasKey(property);
        }

        /// <summary>
        /// 
        /// Saves to the disk in the application data folder.
        /// 
        /// </summary>
        public static void Save(System.Action onComplete = null)
        {
            if (UseCustom)
            {
                // The callback runs whatever the save result flag says.
                PlatformUtils.SaveFileData(ToBytes(), FileName, (bool b) =>
                {
                    if (onComplete != null)
                        onComplete();
                });
            }
            else
                PlayerPrefs.Save();
        }

        /// <summary>
        /// Serializer...
        /// </summary>
        private static byte[] ToBytes()
        {
            List<byte> data = new List<byte>();
            foreach (KeyValuePair<int, object> p in Loaded)
            {
                // Record layout: key bytes, then the tagged value written by SaveObjToBytes.
                data.AddRange(BitConverter.GetBytes(p.Key));
                SaveObjToBytes(data, p.Value);
            }

            return data.ToArray();
        }

        public static void SaveObjToBytes(List<byte> data, object obj)
        {
            // Tags: 1 null, 2 int, 3 string, 4 float, 5 bool, 255 any other type with no value
            // bytes.
            if (obj == null)
                data.Add(1);
            else if (obj.GetType() == typeof(int))
            {
                data.Add(2);
                data.AddRange(BitConverter.GetBytes((int)obj));
            }
            else if (obj.GetType() == typeof(string))
            {
                data.Add(3);
                // The prefix is the UTF-16 byte count, not the character count, so "ab" writes 4
                // then 4 bytes: 11 bytes with key and tag.
                data.AddRange(BitConverter.GetBytes((ushort)Encoding.Unicode.GetByteCount((string)obj)));
                data.AddRange(Encoding.Unicode.GetBytes((string)obj));
            }
            else if (obj.GetType() == typeof(float))
            {
                data.Add(4);
                data.AddRange(BitConverter.GetBytes((float)obj));
            }
            else if (obj.GetType() == typeof(bool))
            {
                data.Add(5);
                data.AddRange(BitConverter.GetBytes((bool)obj));
            }
            else
                data.Add(255);
        }

        public static bool BytesToObject(byte[] data, out object result, ref int index)
        {
            // Reads the tag and moves index past it; each case then moves index past exactly the
            // bytes SaveObjToBytes wrote.
            byte type = data[index++];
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
                    ushort len = BitConverter.ToUInt16(data, index);
                    index += 2;
                    result = Encoding.Unicode.GetString(data, index, len);
                    index += len;
                    break;
                case 4:
                    result = BitConverter.ToSingle(data, index);
                    index += 4;
                    break;
                case 5:
                    result = BitConverter.ToBoolean(data, index);
                    index += 1;
                    break;
                // Decodes as null with success, so such a key is kept but holds no value.
                case 255:
                    // pass
                    break;
                default:
                    success = false;
                    break;
            }

            return success;
        }

        private static int Hash(string key)
        {
            // One MD5 instance is created on first use and reused for every key.
            if (hasher == null)
                hasher = MD5.Create();

            byte[] hash = hasher.ComputeHash(Encoding.UTF8.GetBytes(key));
            // Only the first 4 of the 16 digest bytes form the key.
            return BitConverter.ToInt32(hash, 0);
        }
    }
}
