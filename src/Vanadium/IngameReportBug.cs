/*
 * Shows a sliding IMGUI window for filing bugs, which first shows the login window until
 * IngameAuthentication.Authed is set. After login it fetches project metadata once, then lets the
 * user write a summary and description and pick a priority with a slider. While the summary field
 * has focus, it runs a throttled prefix search for existing bugs and lists up to five matches.
 * Requests go through VClient with callbacks that fill the static project list, search results and
 * status text, and clear flags that block repeat requests. Form text and project data are static,
 * so they outlive any one component instance.
 */
using MiniJSON;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;
namespace Vanadium
{
    public class IngameReportBug : MonoBehaviour
    {
        private static IngameReportBug Instance;
        Vector2 _currentWindowPos = new Vector2(150, -400);
        Vector2 _endWindowPos = new Vector2(0, 400);
        Vector2 _targetWindowPos;
        bool _shown;

        /// <summary>
        /// Returns the existing Instance if there is one, otherwise makes a new "VManager" object
        /// with the component; it does not assign Instance itself, Toggle does.
        /// </summary>
        public static IngameReportBug CreateInstance()
        {
            if (Instance != null)
                return Instance;
            GameObject reportGO = new GameObject("VManager");
            var instanceReport = reportGO.AddComponent<IngameReportBug>();
            instanceReport._similarStyle = new GUIStyle();
            instanceReport._similarStyle.fontSize = 11;
            instanceReport._similarStyle.wordWrap = true;
            return instanceReport;
        }

        public static void Toggle()
        {
            if (Instance == null)
                Instance = CreateInstance();
            Instance._shown = !Instance._shown;
            // Shown moves the target to y 400; hidden moves it back to y -400, the same as the
            // start position.
            Instance._targetWindowPos = Instance._shown ? Instance._endWindowPos : new Vector2(150, -400);
        }

        static VanadiumConfig _config;

        void OnGUI()
        {
            if (_config == null)
                _config = VanadiumConfig.GetConfig();
            // Moves a fraction of the remaining distance each frame, using unscaled time so a
            // paused game still animates; at 60 fps the factor is about 0.064, so the first frame
            // from -400 toward 400 moves about 51 units. The rect's top is y - 400, so shown gives
            // 0 and hidden gives -800, off screen.
            _currentWindowPos = Vector2.Lerp(_currentWindowPos, _targetWindowPos, Time.unscaledDeltaTime * 4);
            // The two windows use different IDs, 1 and 0, so switching after login starts the bug
            // form as a separate window.
            if (!IngameAuthentication.Authed)
                GUILayout.Window(1, new Rect(150, _currentWindowPos.y - 400, 350, 400), IngameAuthentication.DrawWindow, "Authentication");
            else
                GUILayout.Window(0, new Rect(150, _currentWindowPos.y - 400, 350, 400), DrawWindow, "Log Bug");
        }

        bool _searching = false;

        string _status = string.Empty;

        double _lastSearchTime;

        static List<ProjectMeta> _projects;

        static string[] _projectNames;
        static int _selectedProject;
        static bool _fetchingProjects;

        static string[] _priortyNames;
        static List<BasicPriority> _priorities;

        static string IssueSummary = string.Empty;
        static string IssueDescription = string.Empty;
        static int IssuePriority;

        static GameObject GameDataObject;

        Vector2 _descScroll;

        GUIStyle _similarStyle;

        List<Issue> _searchResults = new List<Issue>();

        string _lastSearch = string.Empty;

        bool waitingOnSubmit;
        string _submittedKey = string.Empty;

        void DrawWindow(int win)
        {
            _descScroll = GUILayout.BeginScrollView(_descScroll);

            #region Projects

            // The fetch starts once, guarded by _fetchingProjects; until FetchedProjects fills
            // _projects, each frame shows only a waiting label.
            if (_projects == null)
            {
                if (!_fetchingProjects)
                {
                    _fetchingProjects = true;
                    VClient.GetMetaInfo("Bug", FetchedProjects);
                }

                GUI.color = Color.blue;
                GUILayout.Label("Fetching Projects");
                GUI.color = Color.white;
                // Each early return closes the scroll view first so the layout's Begin and End
                // calls stay balanced.
                GUILayout.EndScrollView();
                return;
            }
            if (_projects.Count == 0)
            {
                GUILayout.Label("No Projects");
                GUILayout.EndScrollView();
                return;
            }
            GUILayout.BeginHorizontal();
            GUILayout.Label("Project:");
            // Only shows the project chosen in FetchedProjects; this window offers no way to
            // change it.
            GUILayout.Label(_projectNames[_selectedProject]);
            GUILayout.EndHorizontal();
            #endregion

            #region Summary

            GUILayout.Label("Bug Name");
            // The name lets HandleSearch tell when this field has keyboard focus.
            GUI.SetNextControlName("SummaryField");
            IssueSummary = GUILayout.TextArea(IssueSummary);

            #endregion

            #region Issue Description

            GUILayout.Label("Bug Description");
            IssueDescription = GUILayout.TextArea(IssueDescription, GUILayout.Height(45));

            #endregion

            #region Priority

            HandlePriority();

            #endregion

            #region Submit

            GUILayout.BeginHorizontal();
            if (!waitingOnSubmit)
            {
                if (GUILayout.Button("Submit Bug"))
                {
                    // Hides the button until SubmittedBugResponse clears the flag, so one click
                    // sends one issue.
                    waitingOnSubmit = true;

                    //Eh, we don't use game data atm. Its hardcoded to nothing.
                    string gameDataJson = string.Empty;
                    if (GameDataObject != null)
                    {
                        GameData gd = new GameData(GameDataObject.name,
                            GameDataObject.transform.position,
                            GameDataObject.transform.eulerAngles,
                            "None",
                            "All");
                        gameDataJson = GameData.ToJson(gd);
                    }
                    VClient.SubmitIssue(_projects[_selectedProject], IssueSummary, IssueDescription, IssuePriority, gameDataJson, IssueType.IssueTypeEnum.Bug, SubmittedBugResponse);
                }
            }
            else
            {
                GUI.color = Color.green;
                GUILayout.Label("Submitting...");
                GUI.color = Color.white;
            }
            GUILayout.EndHorizontal();

            #endregion

            if (!_status.Equals(string.Empty))
            {
                GUILayout.Label(_status);
            }

            GUI.color = Color.white;

            #region Search

            HandleSearch();


            #endregion

            GUILayout.EndScrollView();
        }
        private void HandleSearch()
        {
            // A search starts only when the summary field is focused, has at least 4 characters,
            // differs from the last search and the last search was over a second ago; a search
            // already running blocks a new one.
            if (GUI.GetNameOfFocusedControl().Equals("SummaryField") && IssueSummary.Length >= 4 && _lastSearch != IssueSummary && _lastSearchTime + 1 < Time.unscaledTime)
            {
                if (!_searching)
                {
                    _searching = true;
                    _lastSearchTime = Time.unscaledTime;
                    // Trailing spaces are dropped, so "Crash on load " gives the query summary ~
                    // 'Crash on load*'.
                    _lastSearch = IssueSummary.TrimEnd(' ');
                    // Asks for results from offset 0, at most 5, limited to bugs in the selected
                    // project.
                    VClient.Search("project = '" + EscapeJql(_projects[_selectedProject].Project.Key) + "' AND summary ~ '" + EscapeJql(_lastSearch) + "*' AND issuetype = 'Bug'", 0, 5, SearchResponse);
                }
            }
            else if (GUI.GetNameOfFocusedControl().Equals("SummaryField") && _searchResults.Count > 0)
            {
                // Columns split 270 into 40.5, 175.5 and 54.
                float width = 270;
                GUILayout.Label("Similar:");
                GUILayout.BeginHorizontal();
                GUILayout.Label("KEY", _similarStyle, GUILayout.Width(width * 0.15f));
                GUILayout.Label("ISSUE", _similarStyle, GUILayout.Width(width * 0.65f));
                GUILayout.Label("STATUS", _similarStyle, GUILayout.Width(width * 0.2f));
                GUILayout.EndHorizontal();
                GUILayout.BeginVertical();
                foreach (var issue in _searchResults)
                {
                    GUILayout.BeginHorizontal();
                    GUILayout.Label(issue.Key, _similarStyle, GUILayout.Width(width * 0.15f));
                    GUILayout.Label(issue.Summary.Length > 60 ? issue.Summary.Substring(0, 60) : issue.Summary, _similarStyle, GUILayout.Width(width * 0.65f));
                    GUILayout.Label(issue.Status.Name, _similarStyle, GUILayout.Width(width * 0.2f));
                    GUILayout.EndHorizontal();
                }
                GUILayout.EndVertical();
            }
            else if (GUI.GetNameOfFocusedControl().Equals("SummaryField") && _searching)
            {
                GUILayout.Label("...");
            }
        }

        /// <summary>
        /// Backslashes are doubled before quotes are escaped, so the added backslashes are not
        /// doubled again; O'Neil\x becomes O\'Neil\\x. Null gives an empty string.
        /// </summary>
        static string EscapeJql(string value)
        {
            if (value == null)
                return string.Empty;
            return value.Replace("\\", "\\\\").Replace("'", "\\'");
        }

        private void HandlePriority()
        {
            GUILayout.Label("Priority:");
            _priortyNames = new string[_projects[_selectedProject].Priorities.Count];
            float width = 285;
            int count = _projects[_selectedProject].Priorities.Count;
            GUILayout.BeginHorizontal();
            for (int i = 0; i < count; i++)
            {
                // Each label gets an equal share plus one; with 5 priorities that is 285 / 5 + 1 =
                // 58.
                GUILayout.Label(_projects[_selectedProject].Priorities[i].Name, GUILayout.Width((width / count) + 1));
            }
            GUILayout.EndHorizontal();
            GUILayout.BeginHorizontal();
            GUILayout.FlexibleSpace();
            // The slider runs from 0 to count - 1 and is rounded, so IssuePriority is an index
            // into the project's priority list.
            IssuePriority = Mathf.RoundToInt(GUILayout.HorizontalSlider(IssuePriority, 0, count - 1, GUILayout.Width(width * 0.82f)));
            GUILayout.FlexibleSpace();
            GUILayout.EndHorizontal();
        }

        #region Web Response

        /// <summary>
        /// A missing or wrong-typed "projects", "issuetypes" or "allowedValues" becomes an empty
        /// sequence, so a bad reply ends in an empty list and the "No Projects" label rather than
        /// null.
        /// </summary>
        private void FetchedProjects(string rawJson)
        {
            if (_config.Debug)
                Debug.Log(rawJson);

            var rawDict = Json.Deserialize(rawJson) as Dictionary<string, object>;

            _projects = new List<ProjectMeta>();
            IEnumerable<object> values = WebUtils.Get(rawDict, "projects", null) as List<object>;
            if (values == null)
                values = Enumerable.Empty<object>();
            foreach (var projectVal in values)
            {
                ProjectMeta meta = new ProjectMeta();
                meta.Project = Project.Parse(projectVal as Dictionary<string, object>);
                IEnumerable<object> issueTypeVals = WebUtils.Get(projectVal as Dictionary<string, object>, "issuetypes", null) as List<object>;
                if (issueTypeVals == null)
                    issueTypeVals = Enumerable.Empty<object>();
                foreach (var issueTypeVal in issueTypeVals)
                {
                    var fields = WebUtils.Get(issueTypeVal as Dictionary<string, object>, "fields", null);
                    var priority = WebUtils.Get(fields as Dictionary<string, object>, "priority", null);
                    IEnumerable<object> allowedValues = WebUtils.Get(priority as Dictionary<string, object>, "allowedValues", null) as List<object>;
                    if (allowedValues == null)
                        allowedValues = Enumerable.Empty<object>();
                    // Priorities from every issue type returned for the project are added to one
                    // list.
                    foreach (var val in allowedValues)
                    {
                        meta.Priorities.Add(BasicPriority.Parse(val as Dictionary<string, object>));
                    }
                }
                _projects.Add(meta);
            }

            // Assumes at least three priorities; the slider rounds within its range when drawn.
            IssuePriority = 2; // default priority = third index

            _projectNames = new string[_projects.Count];
            for (int i = 0; i < _projects.Count; i++)
            {
                // The last project whose key matches the configured default is chosen; with no
                // match the previous index, first 0, remains.
                if (_projects[i].Project.Key.Equals(_config.DefaultProjectKey))
                    _selectedProject = i;
                _projectNames[i] = _projects[i].Project.Key + " : " + _projects[i].Project.Name;
            }
        }

        void SubmittedBugResponse(string rawJson)
        {
            if (_config.Debug)
                Debug.Log(rawJson);

            var rawDict = Json.Deserialize(rawJson) as Dictionary<string, object>;

            // Shows the created issue's key, or "FAIL" if the reply has no string "key".
            _status = WebUtils.Get(rawDict, "key", "FAIL") as string;
            // The form is cleared and submit re-enabled whether or not a key came back.
            IssueSummary = string.Empty;
            IssueDescription = string.Empty;
            IssuePriority = 2;
            waitingOnSubmit = false;
        }

        void SearchResponse(string rawJson)
        {
            if (_config.Debug)
                Debug.Log(rawJson);

            // Old matches are dropped first, so a reply with no issues leaves an empty list.
            _searchResults.Clear();

            var rawDict = Json.Deserialize(rawJson) as Dictionary<string, object>;

            var totalValue = WebUtils.Get(rawDict, "total", null) as string;
            int totalIssues = totalValue == null ? 0 : int.Parse(totalValue);

            var issuesValue = WebUtils.Get(rawDict, "issues", null) as List<object>;
            if (issuesValue != null)
            {
                foreach (Dictionary<string, object> issueRaw in issuesValue)
                {
                    _searchResults.Add(Issue.Parse(issueRaw));
                }
            }
            // Clearing this lets HandleSearch start the next search.
            _searching = false;
        }

        #endregion
    }
}
