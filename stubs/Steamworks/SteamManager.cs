// Stand-in for SteamManager (the game's Steamworks.NET helper): the Steam client never runs here.
public static class SteamManager {
    public static bool Initialized => false;

    public static void DoAchievement() { }
}
