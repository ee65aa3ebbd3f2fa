// Stand-in for Photon PUN's PunRPC attribute (game server, in-process): marks the methods PhotonView.RPC may call.
using System;

namespace Photon.Pun {
    [AttributeUsage(AttributeTargets.Method)]
    public class PunRPC : Attribute {
    }
}
