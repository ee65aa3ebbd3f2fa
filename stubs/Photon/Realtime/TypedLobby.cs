// Stand-in for Photon Realtime's TypedLobby (game server, in-process): the server has one lobby, so a lobby carries nothing.
namespace Photon.Realtime {
    public class TypedLobby {
    }
}
