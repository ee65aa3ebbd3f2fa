/*
 * Holds the client's settings and persists them through VPrefs. GetConfig loads the stored values
 * into one cached instance on its first call and returns that same instance afterwards, while
 * SaveConfig writes the same keys back and saves.
 */
using UnityEngine;

namespace Vanadium
{
    public class VanadiumConfig : ScriptableObject
    {
        /// <summary>
        /// Filled once by GetConfig; later calls return it without rereading VPrefs.
        /// </summary>
        private static VanadiumConfig _cacheConfig = null;

        public string JiraUrl = "https://tracker.example";
        public string Username;
        public string AppKey;

        [HideInInspector]
        public bool Debug;

        public string DefaultProjectKey = string.Empty;

        public float InWorldIssueScale = 1.0f;
        /// <summary>
        /// InWorldIssuePrefab is neither read nor written by GetConfig or SaveConfig.
        /// </summary>
        public GameObject InWorldIssuePrefab;

        public static VanadiumConfig GetConfig()
        {
            if(_cacheConfig != null)
            {
                return _cacheConfig;
            }

            VPrefs.LoadVPrefs();

            if(_cacheConfig == null)
            {
                _cacheConfig = VanadiumConfig.CreateInstance<VanadiumConfig>();
            }

            _cacheConfig.JiraUrl = VPrefs.GetString("ConfigJiraUrl", "https://tracker.example");
            _cacheConfig.AppKey = VPrefs.GetString("ConfigAppKey", string.Empty);

            _cacheConfig.Username = VPrefs.GetString("ConfigUser", string.Empty);
            // Stored as 1 or 0 and read as greater than zero, so with nothing stored the default
            // of 1 turns debug logging on.
            _cacheConfig.Debug = VPrefs.GetInt("ConfigDebug", 1) > 0;

            _cacheConfig.DefaultProjectKey = VPrefs.GetString("ConfigDefaultProject", string.Empty);

            _cacheConfig.InWorldIssueScale = VPrefs.GetFloat("ConfigIssueScale", 1.0f);

            return _cacheConfig;
        }

        public static void SaveConfig(VanadiumConfig config)
        {
            // These keys must match those read in GetConfig, or saved values would load back as
            // defaults.
            VPrefs.SetString("ConfigJiraUrl", config.JiraUrl);
            VPrefs.SetString("ConfigAppKey", config.AppKey);
            
            VPrefs.SetString("ConfigUser", config.Username);
            VPrefs.SetInt("ConfigDebug", config.Debug ? 1 : 0);

            VPrefs.SetString("ConfigDefaultProject", config.DefaultProjectKey);

            VPrefs.SetFloat("ConfigIssueScale", config.InWorldIssueScale);

            VPrefs.Save();
        }
    }
}
