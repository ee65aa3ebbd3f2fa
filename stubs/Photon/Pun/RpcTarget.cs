// Stand-in for Photon PUN's RpcTarget (game server, in-process): who an RPC goes to.
namespace Photon.Pun {
    public enum RpcTarget {
        All,
        Others,
        AllViaServer
    }
}
