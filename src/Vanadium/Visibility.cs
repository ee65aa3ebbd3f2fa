/*
 * Describes who may see an item, either a role or a group, built directly, through the Role and
 * Group helpers, or from a parsed JSON object.
 */
using System;
using System.Collections.Generic;

namespace Vanadium
{
    public class Visibility
    {
        public Visibility(VisibleType type, string value)
        {
            Type = type;
            Value = value;
        }

        public VisibleType Type {get; private set;}
        public string Value {get; private set;}

        public static Visibility Role(string value)
        {
            return new Visibility(VisibleType.ROLE, value);
        }

        public static Visibility Group(string group)
        {
            return new Visibility(VisibleType.GROUP, group);
        }

        public static Visibility Parse(Dictionary<string, object> json)
        {
            string typeAsString = (string)WebUtils.Get(json, "type") ?? string.Empty;
            string val = (string)WebUtils.Get(json, "value") ?? string.Empty;

            // Matched case-insensitively against ROLE, and anything else yields GROUP: "role"
            // gives ROLE, and a missing type, turned into "", gives GROUP.
            VisibleType type = typeAsString.ToUpper().Equals("ROLE") ? VisibleType.ROLE : VisibleType.GROUP;

            return new Visibility(type, val);
        }

        public enum VisibleType {ROLE, GROUP}
    }
}
