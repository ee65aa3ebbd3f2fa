/*
 * Category-filtered logging. Each call checks a per-category minimum severity stored in a PunkLog
 * asset loaded from Resources, then forwards a prefixed message to Unity's Debug log. The asset is
 * looked up only once, either lazily on the first check or earlier through ForceInitialize. If the
 * asset is missing, only errors pass. Format reads the same loaded asset to choose between a
 * timestamped prefix and a bold category prefix.
 */
using UnityEngine;
using Debug = UnityEngine.Debug;

public class PunkLog : ScriptableObject
{
    /// <summary>
    /// Set after the first load attempt, so a missing asset isn't searched for on every call.
    /// </summary>
    static bool _hasLoaded;
    static PunkLog _instance;

    public bool AddTimestamps;

    /// <summary>
    /// One entry per category, indexed by the category's integer value.
    /// </summary>
    public LogSeverity[] Severities = new LogSeverity[(int)LogType.Count];
    public LogSeverity[] BuildSeverities = new LogSeverity[(int)LogType.Count];

    /// <summary>
    /// DebuggerHidden keeps the debugger from stepping into these wrappers.
    /// </summary>
    [System.Diagnostics.DebuggerHidden]
    public static void Log(LogType type, object message)
    {
        if (!ShouldLog(type, LogSeverity.Debug))
            return;
        Debug.Log(Format(type, message));
    }

    [System.Diagnostics.DebuggerHidden]
    public static void Log(LogType type, string formatString, params object[] args)
    {
        if (!ShouldLog(type, LogSeverity.Debug))
            return;
        Debug.LogFormat(Format(type, formatString), args);
    }

    [System.Diagnostics.DebuggerHidden]
    public static void LogWarning(LogType type, object message)
    {
        if (!ShouldLog(type, LogSeverity.Warning))
            return;
        Debug.LogWarning(Format(type, message));
    }

    [System.Diagnostics.DebuggerHidden]
    public static void LogWarning(LogType type, string formatString, params object[] args)
    {
        if (!ShouldLog(type, LogSeverity.Warning))
            return;
        Debug.LogWarningFormat(Format(type, formatString), args);
    }

    [System.Diagnostics.DebuggerHidden]
    public static void LogError(LogType type, object message)
    {
        if (!ShouldLog(type, LogSeverity.Error))
            return;
        Debug.LogError(Format(type, message));
    }

    [System.Diagnostics.DebuggerHidden]
    public static void LogError(LogType type, string formatString, params object[] args)
    {
        if (!ShouldLog(type, LogSeverity.Error))
            return;
        Debug.LogErrorFormat(Format(type, formatString), args);
    }
    
    [System.Diagnostics.DebuggerHidden]
    public static void LogTrace(LogType type, object message)
    {
        if (!ShouldLog(type, LogSeverity.Trace))
            return;
        Debug.Log(Format(type, message));
    }
    
    [System.Diagnostics.DebuggerHidden]
    public static void LogTrace(LogType type, string formatString, params object[] args){
        if (!ShouldLog(type, LogSeverity.Trace))
            return;
        Debug.LogFormat(Format(type, formatString), args);
    }
    
    static string Format(LogType type, object message)
    {
	    if (_instance != null && _instance.AddTimestamps) {
		    // Time.time is written with two digits on each side of the point, so 5.678 s gives
		    // "[Category:05.68] message".
		    return $"[{type}:{Time.time:00.00}] {message}";
	    }
	    
        return $"[<b>{type}</b>] {message}";
    }

    static bool ShouldLog(LogType type, LogSeverity severity)
    {
        if (!_hasLoaded)
        {
            _instance = Resources.Load<PunkLog>("PunkLog");
            _hasLoaded = true;
        }

        // A missing asset, or a category beyond the array, falls back to passing only Error and
        // above.
        if (_instance == null || ((int) type) >= _instance.BuildSeverities.Length)
            return severity >= LogSeverity.Error;

        // The threshold comes from BuildSeverities; a message passes when its severity value is at
        // least that entry.
        return severity >= _instance.BuildSeverities[(int)type];

    }

    /// <summary>
    /// This is for initializing the PunkLog before we start a frame
    /// because if we generate an error while initializing the editor
    /// it will break the editor completely.
    /// </summary>
    public static void ForceInitialize()
    {
        if (!_hasLoaded)
        {
            _instance = Resources.Load<PunkLog>("PunkLog");
            _hasLoaded = true;
        }
	}
}
