/*
 * Wraps a priority name; Parse reads it from a JSON object's "name" entry, and the cast throws if
 * that entry isn't a string.
 */
using System.Collections.Generic;

namespace Vanadium
{
    public class BasicPriority
    {
        public BasicPriority(string name)
        {
            Name = name;
        }

        public string Name {get; private set;}

        public static BasicPriority Parse(Dictionary<string, object> json)
        {
            return new BasicPriority((string)WebUtils.Get(json, "name"));
        }
    }
}
