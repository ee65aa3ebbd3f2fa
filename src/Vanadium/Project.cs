/*
 * Holds a project's key and name, read-only after construction; Parse reads both from a JSON
 * object's "key" and "name" entries through WebUtils.Get.
 */
using System.Collections.Generic;

namespace Vanadium
{
    public class Project
    {
        public Project(string key, string name)
        {
            Key = key;
            Name = name;
        }

        public string Key {get; private set;}
        public string Name {get; private set;}

        public static Project Parse(Dictionary<string, object> json)
        {
            return new Project((string)WebUtils.Get(json, "key"), (string)WebUtils.Get(json, "name"));
        }
    }
}
