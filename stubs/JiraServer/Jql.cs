// Stand-in for JIRA's JQL: clauses `field op value` joined by AND, with =, !=, ~ and !~ on the fields the game searches.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace JiraServer
{
    public class Jql
    {
        readonly List<(string field, string op, string value)> _clauses = new List<(string, string, string)>();
        static readonly string[] TextFields = { "summary", "description", "text" };

        public Jql(string query, Func<string, bool> projectExists)
        {
            List<string> tokens = Tokenize(query ?? "");
            for (int i = 0; i < tokens.Count; i += 4)
            {
                // Clauses must be joined by AND; OR, NOT, parentheses, ORDER BY and IN are
                // rejected with a 400 here, though JQL accepts them.
                if (i + 2 >= tokens.Count || (i + 3 < tokens.Count && !tokens[i + 3].Equals("AND", StringComparison.OrdinalIgnoreCase)) || tokens.Count == i + 4)
                    throw new JiraError(400, "Error in the JQL Query: expected a clause of field, operator and value.");
                string field = tokens[i].ToLowerInvariant(), op = tokens[i + 1], value = tokens[i + 2];
                bool text = TextFields.Contains(field);
                if (!text && !new[] { "project", "issuetype", "type", "status", "priority", "key", "issuekey" }.Contains(field))
                    throw new JiraError(400, "Field '" + tokens[i] + "' does not exist or you do not have permission to view it.");
                if (!(text ? op == "~" || op == "!~" : op == "=" || op == "!="))
                    throw new JiraError(400, "The operator '" + op + "' is not supported by the '" + tokens[i] + "' field.");
                // Only project values are checked; JIRA also rejects unknown status, priority and
                // issue type values, which here just match nothing.
                if (field == "project" && !projectExists(value))
                    throw new JiraError(400, "The value '" + value + "' does not exist for the field 'project'.");
                _clauses.Add((field, op, value));
            }
        }

        public bool Matches(Issue issue)
        {
            return _clauses.All(c => c.op.StartsWith("!") != Test(issue, c.field, c.value));
        }

        static bool Test(Issue issue, string field, string value)
        {
            switch (field)
            {
                case "summary": return TextMatch(issue.Summary, value);
                case "description": return TextMatch(issue.Description, value);
                case "text": return TextMatch(issue.Summary + " " + issue.Description, value);
                case "project": return Same(issue.Project.Key, value) || Same(issue.Project.Name, value) || Same(issue.Project.Id, value);
                case "issuetype": case "type": return Same(issue.Type, value);
                case "status": return Same(issue.Status, value);
                case "priority": return Same(issue.Priority, value);
                default: return Same(issue.Key, value) || Same(issue.Id, value);
            }
        }

        static bool Same(string a, string b)
        {
            return string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
        }

        // Each word of the query must be a word of the text; a trailing * matches words starting with it.
        static bool TextMatch(string text, string query)
        {
            string[] words = Regex.Split((text ?? "").ToLowerInvariant(), @"\W+");
            return Regex.Matches(query.ToLowerInvariant(), @"\w+\*?").All(m => m.Value.EndsWith("*")
                ? words.Any(w => w.StartsWith(m.Value.TrimEnd('*')))
                : words.Contains(m.Value));
        }

        static List<string> Tokenize(string query)
        {
            var tokens = new List<string>();
            int i = 0;
            while (i < query.Length)
            {
                char c = query[i];
                if (char.IsWhiteSpace(c)) { i++; continue; }
                var token = new StringBuilder();
                if (c == '\'' || c == '"')
                {
                    for (i++; i < query.Length && query[i] != c; i++)
                        token.Append(query[i] == '\\' && i + 1 < query.Length ? query[++i] : query[i]);
                    if (i++ >= query.Length)
                        throw new JiraError(400, "Error in the JQL Query: the quoted string " + c + token + " has not been completed.");
                }
                else if ("=!~".IndexOf(c) >= 0)
                {
                    token.Append(c);
                    if (c == '!' && ++i < query.Length && (query[i] == '=' || query[i] == '~'))
                        token.Append(query[i]);
                    else if (c == '!')
                        throw new JiraError(400, "Error in the JQL Query: '!' must be followed by '=' or '~'.");
                    i++;
                }
                else
                {
                    while (i < query.Length && !char.IsWhiteSpace(query[i]) && "=!~'\"".IndexOf(query[i]) < 0)
                        token.Append(query[i++]);
                }
                tokens.Add(token.ToString());
            }
            return tokens;
        }
    }
}
