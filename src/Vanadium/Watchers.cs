/*
 * Extends the watcher summary from BasicWatchers.Parse with the list of watching users read from
 * the same JSON object.
 */
using System.Collections.Generic;

namespace Vanadium
{
    public class Watchers : BasicWatchers
    {
        public Watchers(BasicWatchers basicWatchers, List<BasicUser> users) : base(basicWatchers.Self, basicWatchers.IsWatching, basicWatchers.NumWatchers)
        {
            Users = users;
        }
        public List<BasicUser> Users {get; private set;}

        public new static Watchers Parse(Dictionary<string, object> json)
        {
            BasicWatchers basicWatchers = BasicWatchers.Parse(json);

            List<BasicUser> users = new List<BasicUser>();
            // The watchers entry must be a list; otherwise the as-cast gives null and the loop
            // throws NullReferenceException.
            foreach(object user in WebUtils.Get(json, "watchers") as List<object>)
            {
                users.Add(BasicUser.Parse(user as Dictionary<string, object>));
            }
            
            return new Watchers(basicWatchers, users);
        }
    }
}
