// Stand-in for Steamworks.SteamRemoteStorage (Steamworks.NET): the Steam Cloud is unavailable and holds no files.
namespace Steamworks {
    public static class SteamRemoteStorage {
        public static bool IsCloudEnabledForApp() => false;
        public static bool FileExists(string fileName) => false;
        public static int GetFileSize(string fileName) => 0;
        public static int FileRead(string fileName, byte[] data, int dataToRead) => 0;
        /// <summary>
        /// Never writes, unlike Steamworks.NET, which stores the file in Steam Cloud.
        /// </summary>
        public static bool FileWrite(string fileName, byte[] data, int dataSize) => false;
    }
}
