// Stand-in for JIRA Cloud's REST endpoints that the game's VClient calls, answered from the issues held in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace JiraServer
{
    public class Jira
    {
        static readonly byte[] BlankPng = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAAC0lEQVR4nGNgAAIAAAUAAXpeqz8AAAAASUVORK5CYII=");
        static readonly JsonSerializerOptions Plain = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
        static readonly string[] Priorities = { "Highest", "High", "Medium", "Low", "Lowest" };
        static readonly string[] IssueTypes = { "Bug", "Task", "Story", "Epic" };
        static readonly string[] Statuses = { "To Do", "In Progress", "Done" };

        readonly string _base, _email, _authorization;
        readonly List<Project> _projects;
        readonly List<Issue> _issues = new List<Issue>();
        readonly List<JsonObject> _sprints = new List<JsonObject>();
        int _nextId = 10000;

        public Jira(string baseUrl, string email, string apiToken, List<Project> projects)
        {
            _base = baseUrl;
            _email = email;
            _authorization = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(email + ":" + apiToken));
            _projects = projects;
            for (int i = 0; i < projects.Count; i++)
            {
                projects[i].Id = (10000 + i).ToString();
                projects[i].Board = i + 1;
            }
        }

        public void Handle(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            try
            {
                string[] path = request.Url.AbsolutePath.Trim('/').Split('/');
                // Every images path gets the same fixed PNG here, sent before the login check,
                // whatever icon was asked for.
                if (path[0] == "images")
                {
                    Send(context, 200, BlankPng, "image/png");
                    return;
                }
                if (request.Headers["Authorization"] != _authorization)
                    throw new JiraError(401, "Client must be authenticated to access this resource.");
                if (path.Length < 4 || path[0] != "rest" || (path[1] != "api" && path[1] != "agile"))
                    throw new JiraError(404, "No resource found for " + request.Url.AbsolutePath);
                // The version segment is never read, so descriptions and comment bodies stay plain
                // strings even under version 3, where JIRA uses Atlassian Document Format for
                // them.
                string[] rest = path.Skip(3).ToArray();
                string route = request.HttpMethod + " " + path[1] + "/" + rest[0];
                if (rest.Length > 1)
                    route += "/" + (rest[1] == "createmeta" ? rest[1] : "*") + string.Concat(rest.Skip(2).Select(p => "/" + p));
                byte[] body = ReadBody(request);
                JsonNode reply = Route(route, rest, request, body, out int status);
                Send(context, status, reply == null ? new byte[0] : Encoding.UTF8.GetBytes(reply.ToJsonString(Plain)), "application/json;charset=UTF-8");
            }
            catch (Exception e)
            {
                JiraError error = e as JiraError ?? new JiraError(400, e.Message);
                var reply = new JsonObject { ["errorMessages"] = error.Message.Length > 0 ? new JsonArray(error.Message) : new JsonArray(), ["errors"] = error.Errors };
                Send(context, error.Status, Encoding.UTF8.GetBytes(reply.ToJsonString(Plain)), "application/json;charset=UTF-8");
            }
        }

        JsonNode Route(string route, string[] path, HttpListenerRequest request, byte[] body, out int status)
        {
            status = 200;
            switch (route)
            {
                case "GET api/serverInfo":
                    return new JsonObject { ["baseUrl"] = _base.TrimEnd('/'), ["version"] = "1001.0.0", ["deploymentType"] = "Cloud", ["serverTime"] = Time(DateTime.UtcNow), ["serverTitle"] = "JIRA stand-in" };
                case "GET api/issue/createmeta":
                    return CreateMeta(request.QueryString);
                // Only POST reaches search; a GET with jql in the query string, which JIRA also
                // serves, gets a 404 here.
                case "POST api/search":
                    return Search(Json(body));
                case "POST api/issue":
                    status = 201;
                    return CreateIssue(Json(body)["fields"] as JsonObject ?? throw new JiraError(400, "Field 'fields' is required."));
                case "GET api/issue/*":
                    return IssueJson(Find(path[1]));
                // Edits are taken as POST here, with only the fields object applied; JIRA edits by
                // PUT, which this stub answers with 404, and it also applies the operations of an
                // update object.
                case "POST api/issue/*":
                    Update(Find(path[1]), Json(body)["fields"] as JsonObject ?? new JsonObject());
                    status = 204;
                    return null;
                case "POST api/issue/*/comment":
                    status = 201;
                    return AddComment(Find(path[1]), (string)Json(body)["body"]);
                case "POST api/issue/*/transitions":
                    Transition(Find(path[1]), (string)Json(body)["transition"]?["id"]);
                    status = 204;
                    return null;
                case "POST api/issue/*/attachments":
                    if (request.Headers["X-Atlassian-Token"] != "no-check")
                        throw new JiraError(403, "XSRF check failed");
                    return AddAttachments(Find(path[1]), request.ContentType, body);
                case "GET agile/board":
                    string projectKeyOrId = request.QueryString["projectKeyOrId"];
                    return Page(_projects.Where(p => projectKeyOrId == null || p.Key == projectKeyOrId || p.Id == projectKeyOrId).Select(BoardJson));
                case "GET agile/board/*/sprint":
                    FindBoard(path[1]);
                    string[] states = (request.QueryString["state"] ?? "future,active,closed").Split(',');
                    return Page(_sprints.Where(s => s["originBoardId"].ToString() == path[1] && states.Contains((string)s["state"])).Select(s => s.DeepClone()));
                case "POST agile/sprint":
                    status = 201;
                    return CreateSprint(Json(body));
            }
            throw new JiraError(404, "No resource found for " + request.HttpMethod + " " + request.Url.AbsolutePath);
        }

        JsonObject CreateMeta(System.Collections.Specialized.NameValueCollection query)
        {
            string[] typeNames = (query["issuetypeNames"] ?? string.Join(",", IssueTypes)).Split(',');
            string[] keys = query["projectKeys"]?.Split(',');
            bool withFields = (query["expand"] ?? "").Contains("projects.issuetypes.fields");
            var projects = new JsonArray();
            foreach (Project project in _projects.Where(p => keys == null || keys.Contains(p.Key)))
            {
                var types = new JsonArray();
                foreach (string type in IssueTypes.Where(t => typeNames.Contains(t, StringComparer.OrdinalIgnoreCase)))
                {
                    var typeJson = new JsonObject { ["id"] = TypeId(type), ["name"] = type, ["subtask"] = false };
                    if (withFields)
                        typeJson["fields"] = new JsonObject {
                            ["summary"] = new JsonObject { ["required"] = true, ["name"] = "Summary" },
                            ["description"] = new JsonObject { ["required"] = false, ["name"] = "Description" },
                            ["priority"] = new JsonObject { ["required"] = false, ["name"] = "Priority", ["allowedValues"] = new JsonArray(Priorities.Select(PriorityJson).ToArray()) },
                            ["customfield_10037"] = new JsonObject { ["required"] = false, ["name"] = "Game Data" } };
                    types.Add(typeJson);
                }
                projects.Add(new JsonObject { ["self"] = _base + "rest/api/latest/project/" + project.Id, ["id"] = project.Id, ["key"] = project.Key, ["name"] = project.Name, ["issuetypes"] = types });
            }
            return new JsonObject { ["expand"] = "projects", ["projects"] = projects };
        }

        JsonObject Search(JsonNode body)
        {
            var jql = new Jql((string)body["jql"], v => _projects.Any(p => string.Equals(p.Key, v, StringComparison.OrdinalIgnoreCase) || p.Name == v || p.Id == v));
            // maxResults is used as sent with no upper cap, whereas JIRA limits how many issues
            // one page can hold.
            int startAt = (int?)body["startAt"] ?? 0, maxResults = (int?)body["maxResults"] ?? 50;
            List<Issue> found = _issues.Where(jql.Matches).Reverse().ToList();
            return new JsonObject { ["startAt"] = startAt, ["maxResults"] = maxResults, ["total"] = found.Count,
                ["issues"] = new JsonArray(found.Skip(startAt).Take(maxResults).Select(IssueJson).ToArray()) };
        }

        JsonObject CreateIssue(JsonObject fields)
        {
            var errors = new JsonObject();
            string key = (string)fields["project"]?["key"], id = (string)fields["project"]?["id"];
            Project project = _projects.FirstOrDefault(p => (key != null && p.Key == key) || (id != null && p.Id == id));
            if (project == null)
                errors["project"] = "valid project is required";
            string type = IssueTypes.FirstOrDefault(t => t == (string)fields["issuetype"]?["name"] || TypeId(t) == (string)fields["issuetype"]?["id"]);
            if (type == null)
                errors["issuetype"] = "valid issue type is required";
            if (string.IsNullOrWhiteSpace((string)fields["summary"]))
                errors["summary"] = "You must specify a summary of the issue.";
            if (errors.Count > 0)
                throw new JiraError(400, "", errors);
            var issue = new Issue { Project = project, Type = type, Priority = "Medium" };
            fields.Remove("project");
            fields.Remove("issuetype");
            Set(issue, fields);
            issue.Id = (_nextId++).ToString();
            issue.Key = project.Key + "-" + project.NextNumber++;
            _issues.Add(issue);
            return new JsonObject { ["id"] = issue.Id, ["key"] = issue.Key, ["self"] = _base + "rest/api/latest/issue/" + issue.Id };
        }

        void Update(Issue issue, JsonObject fields)
        {
            var items = Set(issue, fields);
            if (items.Count > 0)
                AddHistory(issue, items);
        }

        // Applies the fields a create or edit sends; returns the changelog items of what changed.
        JsonArray Set(Issue issue, JsonObject fields)
        {
            var items = new JsonArray();
            foreach (var (name, value) in fields.ToList())
            {
                string old, now;
                switch (name)
                {
                    case "summary":
                        if (string.IsNullOrWhiteSpace((string)value))
                            throw new JiraError(400, "", new JsonObject { ["summary"] = "You must specify a summary of the issue." });
                        old = issue.Summary; now = issue.Summary = (string)value; break;
                    case "description":
                        old = issue.Description; now = issue.Description = (string)value; break;
                    case "priority":
                        now = Priorities.FirstOrDefault(p => p == (string)value?["name"] || PriorityId(p) == (string)value?["id"])
                            ?? throw new JiraError(400, "", new JsonObject { ["priority"] = "Specify a valid 'id' or 'name' for Priority" });
                        old = issue.Priority; issue.Priority = now; break;
                    default:
                        if (!name.StartsWith("customfield_"))
                            throw new JiraError(400, "", new JsonObject { [name] = "Field '" + name + "' cannot be set. It is not on the appropriate screen, or unknown." });
                        old = issue.Custom.TryGetValue(name, out JsonNode was) ? Text(was) : null;
                        issue.Custom[name] = value?.DeepClone();
                        now = Text(value); break;
                }
                if (old != now)
                    items.Add(new JsonObject { ["field"] = name, ["fieldtype"] = name.StartsWith("customfield_") ? "custom" : "jira", ["from"] = null, ["fromString"] = old, ["to"] = null, ["toString"] = now });
            }
            issue.Updated = DateTime.UtcNow;
            return items;
        }

        JsonObject AddComment(Issue issue, string text)
        {
            if (string.IsNullOrWhiteSpace(text))
                throw new JiraError(400, "", new JsonObject { ["comment"] = "Comment body can not be empty!" });
            string id = (_nextId++).ToString(), now = Time(DateTime.UtcNow);
            var comment = new JsonObject { ["self"] = _base + "rest/api/latest/issue/" + issue.Id + "/comment/" + id, ["id"] = id, ["author"] = User(), ["body"] = text,
                ["updateAuthor"] = User(), ["created"] = now, ["updated"] = now };
            issue.Comments.Add(comment);
            issue.Updated = DateTime.UtcNow;
            return (JsonObject)comment.DeepClone();
        }

        void Transition(Issue issue, string id)
        {
            int index;
            // Any status can be set from any other, even the current one, with id 10n+1 naming the
            // nth status: 11 is To Do, 21 In Progress, 31 Done; JIRA allows only the transitions
            // its workflow offers from the present status.
            if (!int.TryParse(id, out index) || index % 10 != 1 || index / 10 < 1 || index / 10 > Statuses.Length)
                throw new JiraError(400, "Transition id '" + id + "' is not valid for this issue.");
            string to = Statuses[index / 10 - 1];
            AddHistory(issue, new JsonArray(new JsonObject { ["field"] = "status", ["fieldtype"] = "jira", ["from"] = StatusId(issue.Status), ["fromString"] = issue.Status, ["to"] = StatusId(to), ["toString"] = to }));
            issue.Status = to;
        }

        JsonArray AddAttachments(Issue issue, string contentType, byte[] body)
        {
            var added = new JsonArray();
            int at = (contentType ?? "").IndexOf("boundary=");
            if (at < 0)
                throw new JiraError(400, "The request is not multipart/form-data.");
            byte[] boundary = Encoding.ASCII.GetBytes("--" + contentType.Substring(at + 9).Trim('"'));
            ReadOnlySpan<byte> rest = body;
            int start = rest.IndexOf(boundary);
            while (start >= 0)
            {
                rest = rest.Slice(start + boundary.Length);
                int end = rest.IndexOf(boundary);
                int headerEnd = rest.IndexOf("\r\n\r\n"u8);
                if (end < 0 || headerEnd < 0 || headerEnd > end)
                    break;
                string headers = Encoding.UTF8.GetString(rest.Slice(0, headerEnd));
                // Only the part's size and headers are kept and the file bytes are dropped, so the
                // attachment has no content link to fetch it back, as JIRA gives.
                int size = end - headerEnd - 4 - 2;
                string fileName = Header(headers, "filename=\"", "\"");
                if (fileName != null)
                {
                    string id = (_nextId++).ToString();
                    var attachment = new JsonObject { ["self"] = _base + "rest/api/latest/attachment/" + id, ["id"] = id, ["filename"] = fileName, ["author"] = User(),
                        ["created"] = Time(DateTime.UtcNow), ["size"] = size, ["mimeType"] = Header(headers, "Content-Type: ", "\r\n") ?? "application/octet-stream" };
                    issue.Attachments.Add(attachment);
                    added.Add(attachment.DeepClone());
                }
                start = end;
            }
            return added;
        }

        JsonObject CreateSprint(JsonNode body)
        {
            JsonObject board = FindBoard((string)body["originBoardId"]?.ToString());
            string name = (string)body["name"];
            if (string.IsNullOrWhiteSpace(name))
                throw new JiraError(400, "", new JsonObject { ["name"] = "Sprint name is required." });
            int id = _sprints.Count + 1;
            var sprint = new JsonObject { ["id"] = id, ["self"] = _base + "rest/agile/latest/sprint/" + id, ["state"] = "future", ["name"] = name, ["originBoardId"] = (int)board["id"] };
            _sprints.Add(sprint);
            return (JsonObject)sprint.DeepClone();
        }

        JsonObject IssueJson(Issue issue)
        {
            var fields = new JsonObject {
                ["summary"] = issue.Summary, ["description"] = issue.Description,
                ["project"] = new JsonObject { ["id"] = issue.Project.Id, ["key"] = issue.Project.Key, ["name"] = issue.Project.Name },
                ["issuetype"] = new JsonObject { ["id"] = TypeId(issue.Type), ["name"] = issue.Type },
                ["priority"] = PriorityJson(issue.Priority),
                ["status"] = new JsonObject { ["id"] = StatusId(issue.Status), ["name"] = issue.Status },
                ["created"] = Time(issue.Created), ["updated"] = Time(issue.Updated), ["reporter"] = User(), ["creator"] = User(),
                ["watches"] = new JsonObject { ["self"] = _base + "rest/api/latest/issue/" + issue.Key + "/watchers", ["isWatching"] = true, ["watchCount"] = 1, ["watchers"] = new JsonArray(User()) },
                ["comment"] = new JsonObject { ["comments"] = issue.Comments.DeepClone(), ["total"] = issue.Comments.Count },
                ["worklog"] = new JsonObject { ["worklogs"] = new JsonArray(), ["total"] = 0 },
                ["attachment"] = issue.Attachments.DeepClone() };
            foreach (var custom in issue.Custom)
                fields[custom.Key] = custom.Value?.DeepClone();
            // The changelog is always included here, while JIRA adds it only when expand=changelog
            // is asked for; all fields also come back, with no fields parameter to narrow them.
            return new JsonObject { ["id"] = issue.Id, ["key"] = issue.Key, ["self"] = _base + "rest/api/latest/issue/" + issue.Id, ["fields"] = fields,
                ["changelog"] = new JsonObject { ["histories"] = issue.Histories.DeepClone(), ["total"] = issue.Histories.Count } };
        }

        void AddHistory(Issue issue, JsonArray items)
        {
            issue.Histories.Add(new JsonObject { ["id"] = (_nextId++).ToString(), ["author"] = User(), ["created"] = Time(DateTime.UtcNow), ["items"] = items });
            issue.Updated = DateTime.UtcNow;
        }

        Issue Find(string keyOrId)
        {
            return _issues.FirstOrDefault(i => i.Key.Equals(keyOrId, StringComparison.OrdinalIgnoreCase) || i.Id == keyOrId)
                ?? throw new JiraError(404, "Issue does not exist or you do not have permission to see it.");
        }

        JsonObject FindBoard(string id)
        {
            Project project = _projects.FirstOrDefault(p => p.Board.ToString() == id) ?? throw new JiraError(404, "Board does not exist or you do not have permission to see it.");
            return BoardJson(project);
        }

        JsonObject BoardJson(Project project)
        {
            return new JsonObject { ["id"] = project.Board, ["self"] = _base + "rest/agile/latest/board/" + project.Board, ["name"] = project.Key + " board", ["type"] = "scrum",
                ["location"] = new JsonObject { ["projectId"] = project.Id, ["projectKey"] = project.Key, ["projectName"] = project.Name } };
        }

        static JsonObject Page(IEnumerable<JsonNode> values)
        {
            var list = new JsonArray(values.ToArray());
            // startAt and maxResults from the query are ignored and every match comes back in one
            // page marked last; JIRA's agile endpoints page by those parameters.
            return new JsonObject { ["maxResults"] = 50, ["startAt"] = 0, ["total"] = list.Count, ["isLast"] = true, ["values"] = list };
        }

        JsonObject PriorityJson(string name)
        {
            return new JsonObject { ["self"] = _base + "rest/api/latest/priority/" + PriorityId(name), ["iconUrl"] = _base + "images/icons/priorities/" + name.ToLowerInvariant() + ".png", ["name"] = name, ["id"] = PriorityId(name) };
        }

        JsonObject User()
        {
            // Every author, reporter, creator and watcher is this single account made from the
            // login email, with a fixed accountId of 1.
            return new JsonObject { ["self"] = _base + "rest/api/latest/user?accountId=1", ["accountId"] = "1", ["emailAddress"] = _email, ["displayName"] = _email.Split('@')[0], ["active"] = true };
        }

        static string PriorityId(string name) { return (Array.IndexOf(Priorities, name) + 1).ToString(); }
        static string TypeId(string name) { return (10001 + Array.IndexOf(IssueTypes, name)).ToString(); }
        static string StatusId(string name) { return (10000 + Array.IndexOf(Statuses, name)).ToString(); }
        static string Time(DateTime time) { return time.ToString("yyyy-MM-dd'T'HH:mm:ss.fffzzz"); }

        static string Text(JsonNode value)
        {
            return value is JsonValue plain && plain.TryGetValue(out string text) ? text : value?.ToJsonString();
        }

        static string Header(string headers, string start, string end)
        {
            int at = headers.IndexOf(start, StringComparison.OrdinalIgnoreCase);
            if (at < 0)
                return null;
            at += start.Length;
            int stop = headers.IndexOf(end, at);
            return stop < 0 ? headers.Substring(at) : headers.Substring(at, stop - at);
        }

        static JsonObject Json(byte[] body)
        {
            try
            {
                return JsonNode.Parse(body) as JsonObject ?? throw new JiraError(400, "The request body must be a JSON object.");
            }
            catch (JsonException e)
            {
                throw new JiraError(400, "Unexpected character in the request body: " + e.Message);
            }
        }

        static byte[] ReadBody(HttpListenerRequest request)
        {
            var buffer = new MemoryStream();
            request.InputStream.CopyTo(buffer);
            return buffer.ToArray();
        }

        static void Send(HttpListenerContext context, int status, byte[] body, string contentType)
        {
            context.Response.StatusCode = status;
            context.Response.ContentType = contentType;
            context.Response.ContentLength64 = body.Length;
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }
    }
}
