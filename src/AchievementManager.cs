/*
 * Static hooks that take fruit and music progress counts and a vaporwave signal.
 */
using UnityEngine;

public static class AchievementManager
{
    public static void SetFruitProgress(int collected)
    {

    }

    public static void SetMusicProgress(int collected)
    {

    }

    public static void SetVaporwave()
    {

    }
}
