/*
 * Shared stopwatch that tells loading code when about 2 ms of work has been spent, so it can
 * yield.
 */
using System.Diagnostics;
using UnityEngine;

public static class LoadingUtils
{
    static readonly Stopwatch Stopwatch = new Stopwatch();

    /// <summary>
    /// Ticks per second / 10000 × 20 = 2 ms; at 10,000,000 Hz this is 20,000 ticks.
    /// </summary>
    static readonly long FrameTickBudget = Stopwatch.Frequency / 10000 * 20;

    public static void StartStopwatch()
    {
        Stopwatch.Reset();
        Stopwatch.Start();
    }

    public static bool CheckStopwatch()
    {
        Stopwatch.Stop();
        // Leaves the watch stopped either way; callers must resume it or restart it.
        if (Stopwatch.ElapsedTicks > FrameTickBudget)
        {
            Stopwatch.Reset();
            return true;
        }
        return false;
    }


    public static void ResumeStopwatch()
    {
        Stopwatch.Start();
    }
    public static void StopStopwatch()
    {
        Stopwatch.Stop();
    }
}
