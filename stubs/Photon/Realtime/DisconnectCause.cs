// Stand-in for Photon Realtime's DisconnectCause (game server, in-process): why the connection ended.
namespace Photon.Realtime {
    public enum DisconnectCause {
        None,
        ExceptionOnConnect,
        DisconnectByClientLogic
    }
}
