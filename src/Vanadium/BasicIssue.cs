/*
 * Holds an issue key, set by the constructor and read-only after.
 */
namespace Vanadium
{
    public class BasicIssue
    {
        public BasicIssue(string key)
        {
            Key = key;
        }

        public string Key {get; private set;}
    }
}
