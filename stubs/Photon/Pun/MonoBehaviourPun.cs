// Stand-in for Photon PUN's MonoBehaviourPun (game server, in-process): a MonoBehaviour that reaches the PhotonView on its GameObject.
using UnityEngine;

namespace Photon.Pun {
    public class MonoBehaviourPun : MonoBehaviour {
        /// <summary>
        /// Looks the view up on every read, unlike PUN, which caches it.
        /// </summary>
        public PhotonView photonView => GetComponent<PhotonView>();
    }
}
