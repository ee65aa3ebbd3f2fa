/*
 * Holds a link, an IsWatching flag and a watcher count, read-only after construction; Parse fills
 * them from a JSON object.
 */
using System;
using System.Collections.Generic;

namespace Vanadium
{
    public class BasicWatchers
    {
        public BasicWatchers(Uri self, bool isWatching, int numWatchers)
        {
            Self = self;
            IsWatching = isWatching;
            NumWatchers = numWatchers;
        }

        public Uri Self {get; private set;}
        public bool IsWatching {get; private set;}
        public int NumWatchers {get; private set;}

        public static BasicWatchers Parse(Dictionary<string, object> json)
        {
            // Unlike in BasicUser, self is required here: a null string makes the Uri constructor
            // throw.
            Uri self = new Uri((string)WebUtils.Get(json, "self"));
            bool isWatching = (bool)WebUtils.Get(json, "isWatching", false);
            // Goes through ToString and int.Parse, so a count stored as a long 5 becomes "5" and
            // then the int 5.
            int numWatchers = int.Parse(WebUtils.Get(json, "watchCount", 0).ToString());

            return new BasicWatchers(self, isWatching, numWatchers);
        }
    }
}
