/*
 * Wraps the issue tracker's REST API for Unity. Every public call first runs Ensure, which on
 * first use loads VanadiumConfig and builds the basic-auth handler and the core and agile base
 * URLs. The call then builds a UnityWebRequest, authenticates it, optionally queues a callback,
 * and starts the send. Requests run concurrently, but their callbacks go to a CallbackRunner that
 * a RuntimeRunner MonoBehaviour ticks once per frame, so callbacks run on the main thread one
 * after another in queue order. SetupSprint starts a chain of dependent requests that fills the
 * shared _boardId and _sprintId, which SubmitIssue reads to place new issues in a sprint.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

namespace Vanadium
{
    public static class VClient
    {
        /// <summary>
        /// Creates a new CallbackRunner and with it a new GameObject, so this must run where Unity
        /// allows creating GameObjects, and each extra call adds another runner.
        /// </summary>
        public static void Init()
        {
            _config = VanadiumConfig.GetConfig();

            _auth = new BasicAuthenticationHandler(_config.Username, _config.AppKey);

            // The base URL is joined to the API path without a separator check, so the configured
            // URL should not end with a slash; endpoint names such as "issue/" are then appended
            // directly.
            _jiraUrl = _config.JiraUrl + API;
            _jiraAgileUrl = _config.JiraUrl + API_AGILE;

            _runner = new CallbackRunner();
            _ready = true;
        }

        /// <summary>
        /// Uses _auth as the "initialised" flag, so Init runs only on the first call of any public
        /// method.
        /// </summary>
        public static void Ensure()
        {
            if(_auth != null)
            {
                return;
            }
            
            Init();
        }

        // --------- [USER ISSUES] ---------------
        public static UnityWebRequestAsyncOperation GetIssue(string key, Action<string> callback = null)
        {
            Ensure();

            UnityWebRequest issueRequest = WebUtils.JsonGet(_jiraUrl + "issue/" + key);
            _auth.Auth(issueRequest);

            // The callback is queued before the send starts; the runner polls the request on later
            // frames, so it cannot miss completion.
            if(callback != null)
            {
                _runner.AddCallback(issueRequest, callback);
            }

            // The async operation is returned so a caller can also yield on it, whether or not a
            // callback was given.
            return issueRequest.SendWebRequest();
        }

        public static UnityWebRequestAsyncOperation GetMetaInfo(string issueType = null, Action<string> callback = null)
        {
            Ensure();

            // With issueType "Bug" the query becomes "issuetypeNames=Bug&expand=..."; with null
            // only the expand part is sent.
            string constraint = issueType != null ? "issuetypeNames="+issueType+"&" : string.Empty;

            UnityWebRequest metaRequest = WebUtils.JsonGet(_jiraUrl + "issue/createmeta?"+constraint+"expand=projects.issuetypes.fields");
            _auth.Auth(metaRequest);

            if(callback != null)
            {
                _runner.AddCallback(metaRequest, callback);
            }
            
            return metaRequest.SendWebRequest();
        }

        public static UnityWebRequestAsyncOperation GetBoardMetaInfo(string issueType = null, Action<string> callback = null)
        {
            Ensure();

            string constraint = issueType != null ? "issuetypeNames="+issueType+"&" : string.Empty;

            UnityWebRequest metaRequest = WebUtils.JsonGet(_jiraUrl + "issue/createmeta?"+constraint+"expand=projects.issuetypes.fields");
            _auth.Auth(metaRequest);

            if(callback != null)
            {
                _runner.AddCallback(metaRequest, callback);
            }
            
            return metaRequest.SendWebRequest();
        }

        public static UnityWebRequestAsyncOperation GetServerInfo(Action<string> callback = null)
        {
            Ensure();

            UnityWebRequest serverInfoRequest = WebUtils.JsonGet(_jiraUrl + "serverInfo");
            _auth.Auth(serverInfoRequest);

            if(callback != null)
            {
                _runner.AddCallback(serverInfoRequest, callback);
            }

            return serverInfoRequest.SendWebRequest();
        }

        /// <summary>
        /// Example on creating an issue, note the issue object as provided is probably not supported in API >3, variants are required.
        /// </summary>
        public static UnityWebRequestAsyncOperation CreateIssue(BasicIssue issue, Action<string> callback = null)
        {
            Ensure();

            var postBody = MiniJSON.Json.Serialize(issue);
            UnityWebRequest createIssueRequest = WebUtils.JsonPost(_jiraUrl + "issue", postBody);
            _auth.Auth(createIssueRequest);

            if(callback != null)
            {
                _runner.AddCallback(createIssueRequest, callback);
            }

            return createIssueRequest.SendWebRequest();
        }

        public static UnityWebRequestAsyncOperation UpdateIssue(BasicIssue issue, Action<string> callback = null)
        {
            Ensure();

            var postBody = MiniJSON.Json.Serialize(issue);
            // Posts the serialized issue to issue/{Key}, so issue.Key must be set.
            UnityWebRequest updateIssueRequest = WebUtils.JsonPost(_jiraUrl + "issue/" + issue.Key, postBody);
            _auth.Auth(updateIssueRequest);

            if(callback != null)
            {
                _runner.AddCallback(updateIssueRequest, callback);
            }

            return updateIssueRequest.SendWebRequest();
        }

        public static UnityWebRequestAsyncOperation AddComment(Issue issue, string comment, Action<string> callback = null)
        {
            Ensure();

            // The request body is a one-entry object, {"body": comment}.
            Dictionary<string, object> commentBody = new Dictionary<string, object>();
            commentBody.Add("body", comment);
            var postBody = MiniJSON.Json.Serialize(commentBody);
            UnityWebRequest addCommentRequest = WebUtils.JsonPost(_jiraUrl + "issue/" + issue.Key + "/comment", postBody);
            _auth.Auth(addCommentRequest);

            if(callback != null)
            {
                _runner.AddCallback(addCommentRequest, callback);
            }

            return addCommentRequest.SendWebRequest();
        }

        public static UnityWebRequestAsyncOperation AddAttachment(BasicIssue issue, byte[] data, Action<string> callback = null)
        {
            Ensure();

            // Sends the bytes under the form field name "attachment" with content type image/png.
            UnityWebRequest attachmentRequest = WebUtils.BytePost(_jiraUrl + "issue/" + issue.Key + "/attachments", "attachment", data, "image/png");
            _auth.Auth(attachmentRequest);

            if(callback != null)
            {
                _runner.AddCallback(attachmentRequest, callback);
            }

            return attachmentRequest.SendWebRequest();
        }

        public static UnityWebRequestAsyncOperation AddAttachment(string issueKey, string attachmentName, byte[] data, Action<string> callback = null)
        {
            Ensure();

            UnityWebRequest attachmentRequest = WebUtils.BytePost(_jiraUrl + "issue/" + issueKey + "/attachments", attachmentName, data, "image/png");
            _auth.Auth(attachmentRequest);

            if(callback != null)
            {
                _runner.AddCallback(attachmentRequest, callback);
            }

            return attachmentRequest.SendWebRequest();
        }

        /// <summary>
        /// Unlike the string overload, this callback gets the UnityWebRequest itself, even on
        /// error, so the caller must check request.error.
        /// </summary>
        public static UnityWebRequestAsyncOperation AddAttachment(string issueKey, string attachmentName, byte[] data, Action<UnityWebRequest> callback = null)
        {
            Ensure();

            UnityWebRequest attachmentRequest = WebUtils.BytePost(_jiraUrl + "issue/" + issueKey + "/attachments", attachmentName, data, "image/png");
            _auth.Auth(attachmentRequest);

            if(callback != null)
            {
                _runner.AddCallback(attachmentRequest, callback);
            }

            return attachmentRequest.SendWebRequest();
        }

        public static UnityWebRequestAsyncOperation TransitionIssue(Issue issue, string to, Action<string> callback = null)
        {
            Ensure();

            // Builds {"transition":{"id":to}}, so "to" must be a transition id rather than a
            // status name.
            Dictionary<string, object> transition = new Dictionary<string, object>();
            Dictionary<string, object> id = new Dictionary<string, object>();
            id.Add("id", to);
            transition.Add("transition", id);
            var postBody = MiniJSON.Json.Serialize(transition);
            UnityWebRequest transitionRequest = WebUtils.JsonPost(_jiraUrl + "issue/" + issue.Key + "/transitions", postBody);
            _auth.Auth(transitionRequest);

            if(callback != null)
            {
                _runner.AddCallback(transitionRequest, callback);
            }

            return transitionRequest.SendWebRequest();
        }

        public static UnityWebRequestAsyncOperation Search(string jql, int startAt = 0, int maxResults = 10, Action<string> callback = null)
        {
            Ensure();

            // The JSON is built by hand; only jql goes through the serializer, which quotes and
            // escapes it. For jql "project = X" with the defaults the body is {"jql":"project =
            // X","startAt":0,"maxResults":10}.
            string postBody = "{\"jql\":" + MiniJSON.Json.Serialize(jql) + ",\"startAt\":" + startAt + ",\"maxResults\":" + maxResults + "}";

            if(_config.Debug)
            {
                Debug.Log(postBody);
            }

            UnityWebRequest searchRequest = WebUtils.JsonPost(_jiraUrl + "search", postBody);
            _auth.Auth(searchRequest);

            if(callback != null)
            {
                _runner.AddCallback(searchRequest, callback);
            }

            return searchRequest.SendWebRequest();
        }
        //--------- END ISSUE SPECIFIC API CALLS ----------------

        public static UnityWebRequestAsyncOperation SubmitIssue(ProjectMeta meta, string Summary, string Description, int Priority, string GameData, IssueType.IssueTypeEnum type = IssueType.IssueTypeEnum.Bug, Action<string> callback = null)
        {
            Ensure();

            // This is just creating JSON to get sent off
            // You should use actual serialisable classes for this, I'm just being lazy.
            Dictionary<string, object> fields = new Dictionary<string, object>();

            // The body is {"fields":{project:{key}, summary, description, priority:{name},
            // issuetype:{name}, ...}}. The priority name is looked up by index in meta.Priorities,
            // so an out-of-range Priority throws ArgumentOutOfRangeException. The issue type is
            // sent as the enum member's name, e.g. Bug becomes "Bug".
            Dictionary<string, object> metaFields = new Dictionary<string, object>();
            
            Dictionary<string, object> project = new Dictionary<string, object>();
            project.Add("key", meta.Project.Key);

            Dictionary<string, object> issueType = new Dictionary<string, object>();
            issueType.Add("name", type.ToString());

            Dictionary<string, object> priority = new Dictionary<string, object>();
            priority.Add("name", meta.Priorities[Priority].Name);

            metaFields.Add("project", project);
            metaFields.Add("summary", Summary);
            metaFields.Add("description", Description);
            metaFields.Add("priority", priority);
            metaFields.Add("issuetype", issueType);
            
            // The sprint field is included only after the SetupSprint chain has set both ids. An
            // issue submitted before the chain finishes, or after it fails, is created without a
            // sprint.
            if(_boardId >= 0 && _sprintId >= 0)
            {
                metaFields.Add(SprintField, _sprintId);
            }

            // GameData is sent under this fixed custom field id.
            metaFields.Add("customfield_10037", GameData);

            fields.Add("fields", metaFields);

            var postBody = MiniJSON.Json.Serialize(fields);

            if(_config.Debug)
            {
                Debug.Log(postBody);
            }

            UnityWebRequest submitIssueRequest = WebUtils.JsonPost(_jiraUrl + "issue", postBody);
            _auth.Auth(submitIssueRequest);

            if(callback != null)
            {
                _runner.AddCallback(submitIssueRequest, callback);
            }

            return submitIssueRequest.SendWebRequest();
        }

        /// <summary>
        /// Returns null when no default project key is configured, so a caller that yields on the
        /// result must check for null first. Otherwise the board lookup's response triggers the
        /// sprint search, whose response may trigger sprint creation.
        /// </summary>
        public static UnityWebRequestAsyncOperation SetupSprint()
        {
            Ensure();

            if(string.IsNullOrEmpty(_config.DefaultProjectKey))
            {
                return null;
            }

            UnityWebRequest getSprintBoardId = WebUtils.JsonGet(_jiraAgileUrl + "board?projectKeyOrId=" + _config.DefaultProjectKey);
            _auth.Auth(getSprintBoardId);
            _runner.AddCallback(getSprintBoardId, GetBoardIdReponse);

            return getSprintBoardId.SendWebRequest();
        }

        /// <summary>
        /// Only the first board in "values" is used. Its id is parsed from its string form rather
        /// than cast, and a missing id leaves _boardId at -1, which stops the chain.
        /// </summary>
        static void GetBoardIdReponse(string rawJson)
        {
            Dictionary<string, object> boardJson = MiniJSON.Json.Deserialize(rawJson) as Dictionary<string, object>;

            List<object> values = WebUtils.Get(boardJson, "values") as List<object>;

            if(values == null || values.Count == 0) // If we didnt get anything back
            {
                return;
            }

            // Only one object because we specified our project in the base url
            // Collect our board Id
            Dictionary<string, object> firstBoard = values[0] as Dictionary<string, object>;
            object boardId;
            firstBoard.TryGetValue("id", out boardId);
            _boardId = boardId == null ? -1 : int.Parse(boardId.ToString());

            if(_config.Debug)
            {
                Debug.Log("Board ID: " + _boardId);
            }

            if(_boardId < 0)
            {
                return;
            }

            // If we have the board, make a new request to find our sprint
            UnityWebRequest sprintRequest = WebUtils.JsonGet(_jiraAgileUrl + "board/"+_boardId+"/sprint?state=future,active");
            _auth.Auth(sprintRequest);
            // Queued from inside a running callback; Process keeps looping while the queue is
            // non-empty, so this request is picked up without a new AddCallback start.
            _runner.AddCallback(sprintRequest, FindOrCreateSprint);
            sprintRequest.SendWebRequest();
        }

        /// <summary>
        /// Every matching sprint overwrites _sprintId, so if several share the name the last one
        /// listed wins. _sprintId is not reset here, so an id from an earlier run suppresses
        /// creation even when no match is found now.
        /// </summary>
        static void FindOrCreateSprint(string rawJson)
        {
            Dictionary<string, object> sprintsJson = MiniJSON.Json.Deserialize(rawJson) as Dictionary<string, object>;

            List<object> values = WebUtils.Get(sprintsJson, "values") as List<object>;

            if(values == null) // If we didnt get anything back
            {
                return;
            }

            // Search through possible sprints for one with the name we are looking for.
            foreach(Dictionary<string, object> sprint in values)
            {
                object name;
                if(sprint.TryGetValue("name", out name))
                {
                    if(name.ToString().Equals(SprintName))
                    {
                        object id;
                        sprint.TryGetValue("id", out id);
                        _sprintId = id == null ? -1 : int.Parse(id.ToString());

                        if(_config.Debug)
                        {
                            Debug.Log("Found Sprint ID: " + _sprintId);
                        }
                    }
                }
            }

            if(_sprintId < 0)
            {
                if(_config.Debug)
                {
                    Debug.Log("Failed To Find Sprint Attempting to create ");
                }

                // If we didnt find one try to create one.
                Dictionary<string, object> createSprintRequest = new Dictionary<string, object>();
                createSprintRequest.Add("name", SprintName);
                // The new sprint is tied to the board found earlier through originBoardId.
                createSprintRequest.Add("originBoardId", _boardId);

                var postBody = MiniJSON.Json.Serialize(createSprintRequest);
                UnityWebRequest sprintRequest = WebUtils.JsonPost(_jiraAgileUrl + "sprint", postBody);
                _auth.Auth(sprintRequest);
                _runner.AddCallback(sprintRequest, CreateSprintResponse);
                sprintRequest.SendWebRequest();
            }
        }

        /// <summary>
        /// The created sprint's id becomes _sprintId; a missing id leaves it at -1, so SubmitIssue
        /// omits the sprint field.
        /// </summary>
        static void CreateSprintResponse(string rawJson)
        {
            Dictionary<string, object> sprintJson = MiniJSON.Json.Deserialize(rawJson) as Dictionary<string, object>;

            object id = WebUtils.Get(sprintJson, "id");
            _sprintId = id == null ? -1 : int.Parse(id.ToString());

            if(_config.Debug)
            {
                Debug.Log("Created Sprint ID: " + _sprintId);
            }
        }

        /// <summary>
        /// On a miss, this starts the download and returns a 1x1 placeholder. CacheIcon later
        /// replaces the dictionary entry, not the returned texture, so callers must call again to
        /// get the real icon.
        /// </summary>
        public static Texture2D GetIcon(string url)
        {
            Texture2D icon;
            if(_icons.TryGetValue(url, out icon))
            {
                return icon;
            }

            GetIcon(url, CacheIcon);
            // The placeholder is added after the request is queued. This is still safe because
            // CacheIcon only runs from the runner on a later frame, by which time the entry
            // exists.
            _icons.Add(url, new Texture2D(1,1));

            return _icons[url];
        }

        /// <summary>
        /// The indexer overwrites the placeholder entry stored under the response URL.
        /// </summary>
        static void CacheIcon(UnityWebRequest response)
        {
            _icons[response.url] = WebUtils.ExtractTexture(response);
        }

        public static UnityWebRequestAsyncOperation GetIcon(string url, Action<UnityWebRequest> callback = null)
        {
            Ensure();

            UnityWebRequest iconRequest = WebUtils.GetTexture(url);
            _auth.Auth(iconRequest);

            if(callback != null)
            {
                _runner.AddCallback(iconRequest, callback);
            }

            return iconRequest.SendWebRequest();
        }

        // If we dont have any error codes the we got what we expected, otherwise log and move on.
        internal class CallbackRunner
        {
            /// <summary>
            /// RuntimeRunner calls this runner's Update on every Unity frame, which advances the
            /// current processor one step.
            /// </summary>
            public CallbackRunner()
            {
                GameObject go = new GameObject("CallbackRunner");
                runtime = go.AddComponent<RuntimeRunner>();
                runtime.onUpdate += Update;
            }

            public bool Running {get; private set;}

            ~CallbackRunner()
            {
                runtime.onUpdate -= Update;

                UnityEngine.Object.Destroy(runtime.gameObject);
            }
            
            /// <summary>
            /// processor is the active Process enumerator, or null when idle; _queue holds pending
            /// callback coroutines in FIFO order.
            /// </summary>
            IEnumerator processor;
            Queue<IEnumerator> _queue = new Queue<IEnumerator>();
            RuntimeRunner runtime;

            internal void Update()
            {
                if(processor != null)
                {
                    processor.MoveNext();
                }
            }

            /// <summary>
            /// Runs each queued coroutine to completion before dequeuing the next. Callbacks
            /// therefore fire in queue order, and a slow request holds back later ones even if they
            /// have finished. When the queue empties, the runner resets to idle so the next
            /// AddCallback starts a fresh Process.
            /// </summary>
            internal IEnumerator Process()
            {
                while(Running && _queue.Count > 0)
                {
                    IEnumerator processTask = _queue.Dequeue();
                    while(processTask.MoveNext())
                    {
                        yield return null;
                    }
                }

                Running = false;
                processor = null;
            }

            /// <summary>
            /// Waits until either the request or its download handler reports done. The callback
            /// then gets the response text on success and null on error, so string callbacks must
            /// handle null.
            /// </summary>
            internal IEnumerator Callback(UnityWebRequest request, Action<string> callback)
            {
                while(!request.isDone && !request.downloadHandler.isDone)
                {
                    yield return null;
                }

                if(callback != null)
                {
                    if(_config.Debug && request.error != null)
                    {
                        Debug.Log("Error on Request: " + request.url + ", Code:" + request.responseCode + " Message:" + request.error);
                    }

                    callback(request.error == null ? request.downloadHandler.text : null);
                }
            }

            /// <summary>
            /// The first wait step happens on the next frame's Update, not inside this call.
            /// </summary>
            internal void AddCallback(UnityWebRequest request, Action<string> callback)
            {
                _queue.Enqueue(Callback(request, callback));

                if(!Running)
                {
                    processor = Process();
                    Running = true;
                }
            }

            internal IEnumerator Callback(UnityWebRequest request, Action<UnityWebRequest> callback)
            {
                while(!request.isDone && !request.downloadHandler.isDone)
                {
                    yield return null;
                }

                if(callback != null)
                {
                    if(_config.Debug && request.error != null)
                    {
                        Debug.Log("Error on Request: " + request.url + ", Code:" + request.responseCode + " Message:" + request.error);
                    }

                    callback(request);
                }
            }

            internal void AddCallback(UnityWebRequest request, Action<UnityWebRequest> callback)
            {
                _queue.Enqueue(Callback(request, callback));

                if(!Running)
                {
                    processor = Process();
                    Running = true;
                }
            }
        }

        /// <summary>
        /// Forwards Unity's per-frame Update to onUpdate, giving the static client a frame tick.
        /// </summary>
        internal class RuntimeRunner : MonoBehaviour
        {
            internal Action onUpdate;

            void Update()
            {
                if(onUpdate != null)
                {
                    onUpdate();
                }
            }
        }

        /// <summary>
        /// Key of the issue field that receives the sprint id in SubmitIssue.
        /// </summary>
        static readonly string SprintField = "customfield_10010";
        /// <summary>
        /// -1 means no sprint is known; the sprint search or creation response sets it.
        /// </summary>
        static int _sprintId = -1;
        static readonly string SprintName = "PunkJiraTool"; // We're just going to use a satic sprint for the purposes of this sample

        /// <summary>
        /// -1 until the board lookup succeeds; a value of 0 or more lets the sprint search run.
        /// </summary>
        static int _boardId = -1;

        static bool _ready = false;
        static string _jiraUrl = string.Empty;
        static string _jiraAgileUrl = string.Empty;
        const string API = "/rest/api/latest/";
        const string API_AGILE = "/rest/agile/latest/";

        static CallbackRunner _runner;

        static BasicAuthenticationHandler _auth;
        static VanadiumConfig _config;

        /// <summary>
        /// Keyed by icon URL; an entry holds a placeholder until its download completes.
        /// </summary>
        static Dictionary<string, Texture2D> _icons = new Dictionary<string, Texture2D>();
    }

    public class ProjectMeta
    {
        public Project Project;
        /// <summary>
        /// SubmitIssue's Priority argument is an index into this list.
        /// </summary>
        public List<BasicPriority> Priorities = new List<BasicPriority>();
    }
}
