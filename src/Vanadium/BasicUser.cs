/*
 * Holds a user's link, account id and display name, read-only after construction; Parse builds one
 * from a JSON object's "self", "accountId" and "displayName" entries.
 */
using System;
using System.Collections.Generic;

namespace Vanadium
{
    public class BasicUser
    {
        public BasicUser(Uri self, string accountId, string displayName)
        {
            Self = self;
            AccountId = accountId;
            DisplayName = displayName;
        }

        public Uri Self {get; private set;}
        public string AccountId {get; private set;}
        public string DisplayName {get; private set;}

        public static BasicUser Parse(Dictionary<string, object> json)
        {
            string self = (string)WebUtils.Get(json, "self");
            string accountId = (string)WebUtils.Get(json, "accountId");
            string displayName = (string)WebUtils.Get(json, "displayName");

            // A missing self gives a null Self; a malformed one makes the Uri constructor throw.
            return new BasicUser(self == null ? null : new Uri(self), accountId, displayName);
        }
    }
}
