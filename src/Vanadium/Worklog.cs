/*
 * Holds one time-tracking entry on an issue, read field by field from a JSON object into a record
 * whose properties are set only by the constructor.
 */
using System;
using System.Collections.Generic;

namespace Vanadium
{
    public class Worklog
    {
        public Worklog(Uri self, string issueId, BasicUser author, BasicUser updateAuthor, string comment, DateTime creationDate, DateTime updateTime, DateTime startDate,
                       int minutesSpent, Visibility visibility)
        {
            Self = self;
            IssueId = issueId;

            Author = author;
            UpdateAuthor = updateAuthor;

            Comment = comment;

            CreationDate = creationDate;
            UpdateDate = updateTime;
            StartDate = startDate;
            MinutesSpent = minutesSpent;

            Visibility = visibility;
        }
        public Uri Self {get; private set;}
        public string IssueId {get; private set;}

        public BasicUser Author {get; private set;}
        public BasicUser UpdateAuthor {get; private set;}

        public string Comment {get; private set;}

        public DateTime CreationDate {get; private set;}
        public DateTime UpdateDate {get; private set;}

        public DateTime StartDate {get; private set;}

        public int MinutesSpent {get; private set;} // timeSpentSeconds in RestAPI

        public Visibility Visibility {get; private set;}

        public static Worklog Parse(Dictionary<string, object> json)
        {
            Uri self = new Uri((string)WebUtils.Get(json, "self"));
            
            // Read through ToString, so the id is taken whether the JSON held it as a string or a
            // number.
            string issueId = WebUtils.Get(json,"issueId").ToString();

            // An author is null only when its key is absent; a present key is always passed to
            // BasicUser.Parse.
            BasicUser author = json.ContainsKey("author") ? BasicUser.Parse(WebUtils.Get(json,"author") as Dictionary<string, object>) : null;
            BasicUser updateAuthor = json.ContainsKey("updateAuthor") ? BasicUser.Parse(WebUtils.Get(json, "updateAuthor") as Dictionary<string, object>) : null;

            string comment = (string)WebUtils.Get(json, "comment");

            // DateTime.Parse uses the current culture, and a timestamp carrying an offset is
            // converted to local time.
            DateTime creationDate = DateTime.Parse((string)WebUtils.Get(json, "created"));
            DateTime updateDate = DateTime.Parse((string)WebUtils.Get(json, "updated"));

            DateTime startDate = DateTime.Parse((string)WebUtils.Get(json, "started"));

            // Seconds become whole minutes by integer division, dropping the remainder: 150
            // seconds gives 2, and anything under 60 gives 0.
            int minutesSpent = int.Parse(WebUtils.Get(json, "timeSpentSeconds").ToString()) / 60;

            Visibility visibility = Visibility.Parse(WebUtils.Get(json, "visibility") as Dictionary<string, object>);

            return new Worklog(self, issueId, author, updateAuthor, comment, creationDate, updateDate, startDate, minutesSpent, visibility);
        }
    }
}
