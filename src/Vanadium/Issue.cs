/*
 * Extends BasicIssue with a summary and a status; Parse reads the key from the top-level JSON
 * object, and the summary and status name from its nested "fields" object.
 */
using System.Collections.Generic;

namespace Vanadium
{
    public class Issue : BasicIssue
    {
        public Issue(string key, string summary, IssueStatus status) : base(key)
        {
            Summary = summary;
            Status = status;
        }

        public string Summary {get; private set;}
        public IssueStatus Status {get; private set;}

        public static Issue Parse(Dictionary<string, object> json)
        {
            // The as casts give null, not an exception, when "fields" or "status" isn't a
            // dictionary.
            var fields = WebUtils.Get(json, "fields") as Dictionary<string, object>;
            var status = WebUtils.Get(fields, "status") as Dictionary<string, object>;

            return new Issue((string)WebUtils.Get(json, "key"), (string)WebUtils.Get(fields, "summary", string.Empty), new IssueStatus((string)WebUtils.Get(status, "name", string.Empty)));
        }

        /// <summary>
        /// Holds only the status name, read-only after construction.
        /// </summary>
        public class IssueStatus
        {
            public IssueStatus(string name)
            {
                Name = name;
            }

            public string Name {get; private set;}
        }
    }
}
