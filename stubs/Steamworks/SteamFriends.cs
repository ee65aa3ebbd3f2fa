// Stand-in for Steamworks.SteamFriends (Steamworks.NET): no Steam user here.
namespace Steamworks {
    public static class SteamFriends {
        /// <summary>
        /// A fixed result, unlike Steamworks.NET, which gives the user's persona name.
        /// </summary>
        public static string GetPersonaName() => string.Empty;
    }
}
