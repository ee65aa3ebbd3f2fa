// Stand-in for Photon PUN's PhotonMessageInfo (game server, in-process): who sent a message and through which view.
using Photon.Realtime;

namespace Photon.Pun {
    public struct PhotonMessageInfo {
        public readonly Player Sender;
        public readonly PhotonView photonView;

        public PhotonMessageInfo(Player sender, PhotonView view) {
            Sender = sender;
            photonView = view;
        }
    }
}
