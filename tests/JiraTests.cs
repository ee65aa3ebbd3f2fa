// The in-game bug report and the JIRA client, against the JIRA stand-in on a free loopback port.
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using MiniJSON;
using UnityEngine;
using Vanadium;
using Xunit;

/// <summary>
/// Runs the in-game bug report and the VClient calls against a JIRA test server started on a free
/// loopback port in a background thread. Callbacks of VClient arrive on later frames, so each call
/// is followed by Play.Until on a value its callback sets. Where a test has a second body, that
/// body is a new start in the same folder, so it reads the configuration the first body saved.
/// </summary>
public class JiraTests {
    /// <summary>
    /// The server is started with these credentials; Connect with any other token must fail.
    /// </summary>
    const string User = "tester@example.com", Token = "secret";

    // Starts the JIRA stand-in (with no project for null); answers its URL.
    static string StartJira(string project = "GAME=Game Project") {
        // Port 0 lets the system pick a free port; the listener is stopped again so the server can
        // bind it.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        // A null project is dropped by Where, so the server then gets three arguments instead of
        // four.
        new Thread(() => JiraServer.Program.Main(new[] { port.ToString(), User, Token, project }.Where(a => a != null).ToArray())) { IsBackground = true }.Start();
        // Tries to connect up to 100 times, 20 ms apart, about two seconds in all; the loop ends
        // without error either way.
        for (int i = 0; i < 100; i++)
            try {
                new TcpClient("127.0.0.1", port).Dispose();
                break;
            } catch (SocketException) {
                Thread.Sleep(20);
            }
        Play.Start();
        return "http://127.0.0.1:" + port;
    }

    /// <summary>
    /// Opens the report window through the ReportBug console command; it must show the
    /// authentication form before the fields are typed and Connect is clicked.
    /// </summary>
    static void Connect(string url, string token) {
        Play.Send("ReportBug");
        Assert.Contains("Authentication", Host.GuiLabels);
        Play.Run("type JIRA URL = " + url, "type JIRA Email = " + User, "type JIRA App Key = " + token, "click Connect");
    }

    [Fact]
    public void BugReportConnectsSubmitsAndListsSimilarIssues() => Fresh.Run(() => {
        string url = StartJira();
        Connect(url, Token);
        // The project given as "GAME=Game Project" is listed as "GAME : Game Project" once
        // connected.
        Play.Until(() => Host.GuiLabels.Contains("GAME : Game Project"));
        Play.Run("type Bug Name = Bird falls through the sea", "type Bug Description = Dived at the rune", "slide 1", "click Submit Bug");
        // The first issue created on the fresh server gets the key GAME-1.
        Play.Until(() => Host.GuiLabels.Contains("GAME-1"));
        Assert.Contains("GAME-1", Host.GuiLabels);

        // Typing the start of the earlier summary lists that issue under "Similar:"; an empty name
        // then makes Submit fail.
        Play.Run("type Bug Name = Bird falls");
        Play.Until(() => Host.GuiLabels.Contains("Similar:"));
        Assert.Contains("Bird falls through the sea", Host.GuiLabels);
        Play.Run("type Bug Name =", "click Submit Bug");
        Play.Until(() => Host.GuiLabels.Contains("FAIL"));
        Assert.Contains("FAIL", Host.GuiLabels);

        string held = null;
        // Reads the issue back through VClient to check what the form sent, including priority
        // High and the custom field 10037.
        VClient.GetIssue("GAME-1", json => held = json);
        Play.Until(() => held != null);
        var fields = (Dictionary<string, object>)((Dictionary<string, object>)Json.Deserialize(held))["fields"];
        Assert.Equal("Dived at the rune", fields["description"]);
        Assert.Equal("High", ((Dictionary<string, object>)fields["priority"])["name"]);
        Assert.True(fields.ContainsKey("customfield_10037"));
    }, () => {
        // The second start finds the URL and user name that Connect saved.
        VanadiumConfig config = VanadiumConfig.GetConfig();
        Assert.StartsWith("http://127.0.0.1:", config.JiraUrl);
        Assert.Equal(User, config.Username);
    });

    [Fact]
    public void WrongTokenFailsAndReachesTheCallbackAsNull() => Fresh.Run(() => {
        // The server has no project here; the wrong token shows a FAIL label and never reaches the
        // "Log Bug" view.
        string url = StartJira(null);
        Connect(url, "wrong");
        Play.Until(() => Host.GuiLabels.Any(label => label.StartsWith("FAIL")));
        Assert.Contains(Host.GuiLabels, label => label.StartsWith("FAIL"));
        Assert.DoesNotContain("Log Bug", Host.GuiLabels);

        // "none" tells a callback not yet run apart from one that ran with null, as a failed call
        // gives here.
        string answer = "none";
        VClient.GetServerInfo(json => answer = json);
        Play.Until(() => answer != "none");
        Assert.Null(answer);

        Play.Run("type JIRA App Key = " + Token, "click Connect");
        // With the right token the connection succeeds and, with no project on the server, "No
        // Projects" is shown.
        Play.Until(() => Host.GuiLabels.Contains("No Projects"));
        Assert.Contains("No Projects", Host.GuiLabels);
    });

    [Fact]
    public void ClientCallsAndModelsFollowTheServer() => Fresh.Run(() => {
        string url = StartJira();
        // Writes the configuration directly instead of through the form, so the client calls can
        // be made without the window.
        VanadiumConfig config = VanadiumConfig.GetConfig();
        config.JiraUrl = url;
        config.Username = User;
        config.AppKey = Token;
        VanadiumConfig.SaveConfig(config);
        string created = "none";
        VClient.CreateIssue(new BasicIssue("GAME-0"), json => created = json);
        Play.Until(() => created != "none");
        // A null answer here marks the request as turned down.
        Assert.Null(created); // a key alone is no issue's fields: turned down
        string answer = null;
        System.Action<string> take = json => answer = json;
        // call waits for the answer, asserts it arrived with name as message, parses it and clears
        // answer, so each VClient call must be followed by its own call before the next one
        // starts.
        System.Func<string, Dictionary<string, object>> call = name => {
            Play.Until(() => answer != null);
            Assert.True(answer != null, name);
            var json = Json.Deserialize(answer) as Dictionary<string, object>;
            answer = null;
            return json;
        };

        VClient.GetServerInfo(take);
        Assert.Equal("JIRA stand-in", ServerInfo.Parse(call("server info")).ServerTitle);
        VClient.GetMetaInfo("Bug", take);
        // The first project of the meta answer, with priority High added, is what SubmitIssue
        // needs.
        var project = ((List<object>)call("meta")["projects"])[0] as Dictionary<string, object>;
        var meta = new ProjectMeta { Project = Project.Parse(project) };
        meta.Priorities.Add(new BasicPriority("High"));
        // This game data is serialized into the issue and read back from custom field 10037
        // further down.
        var where = new GameData("Rune", new Vector3(1f, 2f, 3f), new Vector3(0f, 90f, 0f), "Polish", "Islands");
        VClient.SubmitIssue(meta, "Rune hums off key", "Plays the wrong song", 0, GameData.ToJson(where), IssueType.IssueTypeEnum.Bug, take);
        var issue = Issue.Parse(call("submit"));
        VClient.AddComment(issue, "Seen twice", take);
        call("comment");
        // Transition "31" leaves the issue in status Done, as the get below checks.
        VClient.TransitionIssue(issue, "31", take);
        call("transition");
        // Search matches by summary prefix and issue type: "rune*" as Bug finds the one issue,
        // "wing*" or type Task find none.
        VClient.Search("project = 'GAME' AND summary ~ 'rune*' AND issuetype = 'Bug'", 0, 5, take);
        Assert.Single((List<object>)call("search")["issues"]);
        VClient.Search("project = 'GAME' AND summary ~ 'wing*' AND issuetype = 'Bug'", 0, 5, take);
        Assert.Empty((List<object>)call("search")["issues"]);
        VClient.Search("project = 'GAME' AND summary ~ 'rune*' AND issuetype = 'Task'", 0, 5, take);
        Assert.Empty((List<object>)call("search")["issues"]);

        VClient.GetIssue(issue.Key, take);
        var got = call("get");
        var fields = (Dictionary<string, object>)got["fields"];
        Assert.Equal("Rune hums off key", Issue.Parse(got).Summary);
        Assert.Equal("Done", Issue.Parse(got).Status.Name);
        var commentJson = ((List<object>)((Dictionary<string, object>)fields["comment"])["comments"])[0] as Dictionary<string, object>;
        // The visibility is added to the parsed comment here, so that Comment.Parse is tested on a
        // role.
        var role = new Dictionary<string, object> { { "type", "role" }, { "value", "Developers" } };
        commentJson["visibility"] = role;
        Comment comment = Comment.Parse(commentJson);
        Assert.Equal("Seen twice", comment.Body);
        Assert.Equal(Visibility.VisibleType.ROLE, comment.Visibility.Type);
        Assert.Equal(1, Watchers.Parse(fields["watches"] as Dictionary<string, object>).NumWatchers);
        GameData back = GameData.Parse(Json.Deserialize((string)fields["customfield_10037"]) as Dictionary<string, object>);
        Assert.Equal(where.Position, back.Position);
        Assert.Equal("Polish", back.Style);
        // The last changelog history is the transition, whose first item goes to Done.
        var history = ((List<object>)((Dictionary<string, object>)got["changelog"])["histories"]).Last() as Dictionary<string, object>;
        ChangelogItem change = ChangelogItem.Parse(((List<object>)history["items"])[0] as Dictionary<string, object>);
        Assert.Equal("Done", change.To_String);

        Worklog worklog = Worklog.Parse(new Dictionary<string, object> { { "self", url + "/rest/api/latest/issue/10000/worklog/1" }, { "issueId", "10000" },
            { "created", "2024-05-01T10:00:00.000+00:00" }, { "updated", "2024-05-01T10:00:00.000+00:00" }, { "started", "2024-05-01T09:00:00.000+00:00" }, { "timeSpentSeconds", 3600L }, { "visibility", role } });
        // 3600 seconds spent make 60 minutes.
        Assert.Equal(60, worklog.MinutesSpent);
        Assert.Equal("Developers", worklog.Visibility.Value);
    }, () => {
        // A new start with the saved configuration, where the attachment answer names the uploaded
        // file.
        Play.Start();
        string answer = null;
        VClient.AddAttachment("GAME-1", "shot.png", new byte[] { 1 }, (string json) => answer = json);
        Play.Until(() => answer != null);
        Assert.Contains("shot.png", answer);
    });
}
