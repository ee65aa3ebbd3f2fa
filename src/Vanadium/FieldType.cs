/*
 * The two field kinds, JIRA and CUSTOM, with values 0 and 1.
 */
namespace Vanadium
{
    public enum FieldType {JIRA, CUSTOM}
}
