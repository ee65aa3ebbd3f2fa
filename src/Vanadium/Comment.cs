/*
 * Models a comment with its URI, numeric id, authors, timestamps and visibility. Parse builds a
 * comment from a parsed JSON dictionary. The two factory methods build a comment that has not been
 * posted yet: it has no URI and no authors, its id is -1, and both dates are the current local
 * time. Its visibility is limited either to a role or to a group.
 */
using System;
using System.Collections.Generic;

namespace Vanadium
{
    public class Comment
    {
        public Comment(Uri self, string body, BasicUser author, BasicUser updateAuthor, DateTime creationDate, DateTime updateDate, Visibility visibility, long id)
        {
            Self = self;
            Id = id;
            Body = body;
            Author = author;
            UpdateAuthor = updateAuthor;
            CreationDate = creationDate;
            UpdateDate = updateDate;
            Visibility = visibility;
        }

        public Uri Self { get; private set; }
        public long Id { get; private set; }
        public BasicUser Author { get; private set; }
        public BasicUser UpdateAuthor { get; private set; }
        public DateTime CreationDate { get; private set; }
        public DateTime UpdateDate { get; private set; }
        public string Body { get; private set; }
        public Visibility Visibility { get; private set; }

        public static Comment CreateWithRoleLevel(string body, string roleLevel)
        {
            return new Comment(null, body, null, null, DateTime.Now, DateTime.Now, Visibility.Role(roleLevel), -1);
        }

        public static Comment CreateWithGroupLevel(string body, string groupLevel)
        {
            return new Comment(null, body, null, null, DateTime.Now, DateTime.Now, Visibility.Group(groupLevel), -1);
        }

        /// <summary>
        /// Comments made by the factories have equal dates, because both come from DateTime.Now
        /// calls made at once, so this is usually false for them.
        /// </summary>
        public bool WasUpdated
        {
            // For example, created at 10:00:00 and updated at 10:00:01 gives 1000 ms, which is
            // true. Equal times give 0, which is false.
            get { return UpdateDate.Subtract(CreationDate).TotalMilliseconds > 0; }
        }

        public static Comment Parse(Dictionary<string, object> json)
        {
            var selfString = (string) WebUtils.Get(json, "self");
            // The self entry must be an absolute URI string. new Uri throws on null and on text it
            // cannot parse.
            var selfUri = new Uri(selfString);
            // The id arrives as a JSON string, not a number, so it is parsed here. Non-numeric
            // text throws FormatException.
            var id = long.Parse((string) WebUtils.Get(json, "id"));
            var body = (string) WebUtils.Get(json, "body");
            var key = (string) WebUtils.Get(json, "key");

            // Authors are optional. A missing key yields a null author. When the key exists, the
            // value goes through an as-cast, so a value that is not an object reaches
            // BasicUser.Parse as null.
            var author = json.ContainsKey("author") ? BasicUser.Parse(WebUtils.Get(json, "author") as Dictionary<string, object>) : null;
            var updateAuthor = json.ContainsKey("updateAuthor") ? BasicUser.Parse(WebUtils.Get(json, "updateAuthor") as Dictionary<string, object>) : null;

            // DateTime.Parse uses the current culture and converts any offset in the text to local
            // time.
            var createdDate = DateTime.Parse((string) WebUtils.Get(json, "created"));
            var updatedDate = DateTime.Parse((string) WebUtils.Get(json, "updated"));

            var visibility = Visibility.Parse(WebUtils.Get(json, "visibility") as Dictionary<string, object>);

            return new Comment(selfUri, body, author, updateAuthor, createdDate, updatedDate, visibility, id);
        }
    }
}
