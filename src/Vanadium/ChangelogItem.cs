/*
 * Holds one field change read from a parsed JSON dictionary. Parse pulls the field type, the field
 * name, and the old and new values, each in both raw and display-string form, then hands them to
 * the constructor. Every property has a private setter, but FieldType is a plain public field that
 * callers can still reassign.
 */
using System.Collections.Generic;

namespace Vanadium
{
    public class ChangelogItem
    {
        public ChangelogItem(FieldType fieldType, string field, string from, string fromString, string to, string toString)
        {
            FieldType = fieldType;
            Field = field;
            From = from;
            From_String = fromString;
            To = to;
            To_String = toString;
        }

        public FieldType FieldType;
        public string Field { get; private set; }
        public string From { get; private set; }
        public string From_String { get; private set; }
        public string To { get; private set; }
        public string To_String { get; private set; }

        public static ChangelogItem Parse(Dictionary<string, object> json)
        {
            var fieldTypeString = (string)WebUtils.Get(json, "fieldtype");
            FieldType fieldType;
            // The match ignores case, so "jira" and "JIRA" both give JIRA, and any other text
            // gives CUSTOM. The fieldtype entry must be a string, because ToLower is called on it
            // directly.
            if (fieldTypeString.ToLower().Equals("jira"))
            {
                fieldType = FieldType.JIRA;
            }
            else
            {
                fieldType = FieldType.CUSTOM;
            }

            var field = (string) WebUtils.Get(json, "field");
            var from = (string)WebUtils.Get(json, "from");
            var from_string = (string)WebUtils.Get(json, "fromString");
            var to = (string)WebUtils.Get(json, "to");
            var to_string = (string)WebUtils.Get(json, "toString");

            return new ChangelogItem(fieldType, field, from, from_string, to, to_string);
        }
    }
}
