// Stand-in for Photon PUN's PhotonView (game server, in-process): a view id that tells its owner, and RPCs that reach this object's behaviours when sent to the local player.
using System.Reflection;
using UnityEngine;

namespace Photon.Pun {
    public class PhotonView : MonoBehaviour {
        public int ViewID { get; set; }

        public bool IsMine {
            get {
                int owner = ViewID / 1000;
                return owner == 0 || owner == PhotonNetwork.LocalPlayer.ActorNumber;
            }
        }

        public void RPC(string methodName, RpcTarget target, params object[] parameters) {
            if (!PhotonNetwork.InRoom && !PhotonNetwork.OfflineMode) {
                Debug.LogError("RPC " + methodName + " can't be sent: not in a room");
                return;
            }
            // Others reaches no one in this stub, and every other target runs only here, on this
            // client, whereas PUN sends Others to the other players in the room.
            if (target == RpcTarget.Others) {
                return;
            }
            var info = new PhotonMessageInfo(PhotonNetwork.LocalPlayer, this);
            foreach (var behaviour in GetComponents<MonoBehaviour>()) {
                foreach (var method in behaviour.GetType().GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)) {
                    if (method.Name != methodName || !method.IsDefined(typeof(PunRPC), true)) {
                        continue;
                    }
                    var ps = method.GetParameters();
                    var args = parameters;
                    if (ps.Length == parameters.Length + 1 && ps[ps.Length - 1].ParameterType == typeof(PhotonMessageInfo)) {
                        args = new object[ps.Length];
                        parameters.CopyTo(args, 0);
                        args[ps.Length - 1] = info;
                    } else if (ps.Length != parameters.Length) {
                        continue;
                    }
                    method.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, args, null);
                }
            }
        }
    }
}
