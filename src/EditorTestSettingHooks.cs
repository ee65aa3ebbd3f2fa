/*
 * Stub hooks: every setting reads as unset, and clearing the cache does nothing.
 */
using UnityEngine;
using Debug = UnityEngine.Debug;

public static class EditorTestSettingHooks
{
    public static bool IsSet(DebugSetting setting)
    {
        return false;
    }

    public static void ClearCache()
    {
    }
}
