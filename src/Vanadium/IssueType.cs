/*
 * Groups the four issue kinds, Bug, Task, Story and Epic, in a nested enum.
 */
namespace Vanadium
{
    public class IssueType
    {
        public enum IssueTypeEnum {Bug, Task, Story, Epic}
    }
}
