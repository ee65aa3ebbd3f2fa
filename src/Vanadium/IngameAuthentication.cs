/*
 * Draws the login window that collects the issue-tracker address, email and API token, and checks
 * them by asking the server for its info. DrawWindow edits the shared VanadiumConfig in place
 * every frame, and Connect reinitialises VClient and sends the request. ServerInfoHandler then
 * shows a red or green status, sets Authed on success and saves the config. IngameReportBug reads
 * Authed to choose between this window and the bug form.
 */
using MiniJSON;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.Networking;

namespace Vanadium
{
    public class IngameAuthentication
    {
        const string INFO = "1. Enter you email for JIRA\n2. Click 'Get API Token' & follow steps\n3. Copy & Paste api token in field.\n4. Test. if you get OK, Save & Close.";

        static Color _statusColor = Color.white;
        static string _status = string.Empty;
        static VanadiumConfig _config;

        /// <summary>
        /// Set true only by ServerInfoHandler after a parsed reply; from then on the report window
        /// draws the bug form instead of this one.
        /// </summary>
        public static bool Authed = false;
        /// <summary>
        /// Kept so the handler can read the web request's error text when the callback receives no
        /// JSON.
        /// </summary>
        static UnityWebRequestAsyncOperation request;

        public static void DrawWindow(int win)
        {
            if (_config == null)
                _config = VanadiumConfig.GetConfig();

            GUILayout.Label("JIRA Login Settings");

            GUILayout.Label("JIRA URL");
            _config.JiraUrl = GUILayout.TextField(_config.JiraUrl);

            GUILayout.Label("JIRA Email");
            _config.Username = GUILayout.TextField(_config.Username);

            GUILayout.Label("JIRA App Key");
            _config.AppKey = GUILayout.TextField(_config.AppKey);

            _config.Debug = GUILayout.Toggle(_config.Debug, "Debug Mode");

            GUILayout.BeginHorizontal();
            if (GUILayout.Button("Get API Token"))
            {
                Application.OpenURL("https://id.atlassian.com/manage/api-tokens");
            }
            if (GUILayout.Button("Connect"))
            {
                VClient.Init();
                request = VClient.GetServerInfo(ServerInfoHandler);
            }
            GUILayout.EndHorizontal();

            GUI.color = _statusColor;
            GUILayout.Label(_status);
            GUI.color = Color.white;
            GUILayout.Space(10);
            GUILayout.Label(INFO);

        }

        static void ServerInfoHandler(string rawJson)
        {
            // A null body is the failure signal; the error comes from the stored request, or "no
            // response" if none was sent.
            if (rawJson == null)
            {
                _statusColor = Color.red;
                _status = "FAIL - " + (request != null ? request.webRequest.error : "no response");
            }
            else
            {
                var dict = Json.Deserialize(rawJson) as Dictionary<string, object>;
                var info = ServerInfo.Parse(dict);
                _statusColor = Color.green;
                _status = "OK\nConnected to: " + info.ServerTitle;
                Authed = true;
            }
            // Runs on both outcomes, so typed values are kept even when the check fails.
            VanadiumConfig.SaveConfig(_config);
        }

        static void ConnectionTest()
        {
            var UWR = UnityWebRequest.Get(_config.JiraUrl + "/rest/api/latest/serverInfo");
            UWR.SetRequestHeader("Content-Type", "application/json");

            BasicAuthenticationHandler auth = new BasicAuthenticationHandler(_config.Username, _config.AppKey);
            auth.Auth(UWR);

            request = UWR.SendWebRequest();
        }
    }
}
