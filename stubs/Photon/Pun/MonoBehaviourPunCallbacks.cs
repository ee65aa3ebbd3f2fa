// Stand-in for Photon PUN's MonoBehaviourPunCallbacks (game server, in-process): receives the server's answers while enabled.
using Photon.Realtime;

namespace Photon.Pun {
    public class MonoBehaviourPunCallbacks : MonoBehaviourPun {
        public virtual void OnEnable() {
            PhotonNetwork.AddCallbackTarget(this);
        }

        public virtual void OnDisable() {
            PhotonNetwork.RemoveCallbackTarget(this);
        }

        public virtual void OnConnectedToMaster() { }
        public virtual void OnDisconnected(DisconnectCause cause) { }
        public virtual void OnJoinedRoom() { }
        public virtual void OnLeftRoom() { }
    }
}
