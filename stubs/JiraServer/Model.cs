// Stand-in for JIRA's data: the projects, issues and errors the JIRA stand-in keeps and answers with.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace JiraServer
{
    public class Project
    {
        public Project(string key, string name) { Key = key; Name = name; }
        public string Key, Name, Id;
        public int Board, NextNumber = 1;
    }

    public class Issue
    {
        /// <summary>
        /// Starts at To Do here; in JIRA the workflow decides.
        /// </summary>
        public string Id, Key, Type, Summary, Description, Priority, Status = "To Do";
        public Project Project;
        public DateTime Created = DateTime.UtcNow, Updated = DateTime.UtcNow;
        public readonly Dictionary<string, JsonNode> Custom = new Dictionary<string, JsonNode>();
        public readonly JsonArray Comments = new JsonArray(), Attachments = new JsonArray(), Histories = new JsonArray();
    }

    public class JiraError : Exception
    {
        public JiraError(int status, string message, JsonObject errors = null) : base(message) { Status = status; Errors = errors ?? new JsonObject(); }
        public readonly int Status;
        public readonly JsonObject Errors;
    }
}
