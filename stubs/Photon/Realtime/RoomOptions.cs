// Stand-in for Photon Realtime's RoomOptions (game server, in-process): the settings a room is created with.
namespace Photon.Realtime {
    public class RoomOptions {
        public int MaxPlayers;
    }
}
