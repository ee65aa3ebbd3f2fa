// Stand-in for Photon PUN's PhotonNetwork (game server, in-process): answers a frame later; unreachable when ServerReachable is false; a room holds the local player alone.
using System;
using System.Collections.Generic;
using Photon.Realtime;

namespace Photon.Pun {
    public static class PhotonNetwork {
        public static bool ServerReachable = Environment.GetEnvironmentVariable("PHOTON_UNREACHABLE") != "1";

        static bool _connected;
        static bool _connecting;
        static int _lastViewID;
        static readonly List<MonoBehaviourPunCallbacks> _targets = new List<MonoBehaviourPunCallbacks>();

        public static Player LocalPlayer { get; } = new Player(1);
        public static Room CurrentRoom { get; private set; }
        /// <summary>
        /// Setting this raises no callback here; PUN calls OnConnectedToMaster when offline mode is
        /// switched on.
        /// </summary>
        public static bool OfflineMode { get; set; }
        public static bool IsConnected => _connected || OfflineMode;
        public static bool InRoom => CurrentRoom != null;
        public static bool IsMasterClient => OfflineMode || InRoom;

        public static void AddCallbackTarget(MonoBehaviourPunCallbacks target) {
            if (!_targets.Contains(target)) {
                _targets.Add(target);
            }
        }

        public static void RemoveCallbackTarget(MonoBehaviourPunCallbacks target) {
            _targets.Remove(target);
        }

        static void Call(Action<MonoBehaviourPunCallbacks> callback) {
            foreach (var target in _targets.ToArray()) {
                if (target != null) {
                    callback(target);
                }
            }
        }

        public static bool ConnectUsingSettings() {
            if (_connected || _connecting) {
                return false;
            }
            _connecting = true;
            PhotonHandler.NextFrame(() => {
                if (!_connecting) {
                    return;
                }
                _connecting = false;
                if (!ServerReachable) {
                    Call(t => t.OnDisconnected(DisconnectCause.ExceptionOnConnect));
                    return;
                }
                _connected = true;
                Call(t => t.OnConnectedToMaster());
            });
            return true;
        }

        public static void Disconnect() {
            if (!_connected && !_connecting) {
                return;
            }
            _connected = false;
            _connecting = false;
            CurrentRoom = null;
            PhotonHandler.NextFrame(() => Call(t => t.OnDisconnected(DisconnectCause.DisconnectByClientLogic)));
        }

        public static bool JoinOrCreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby) {
            if (!_connected || InRoom) {
                return false;
            }
            PhotonHandler.NextFrame(() => {
                if (!_connected || InRoom) {
                    return;
                }
                CurrentRoom = new Room(roomName, roomOptions != null ? roomOptions.MaxPlayers : 0);
                CurrentRoom.Players[LocalPlayer.ActorNumber] = LocalPlayer;
                Call(t => t.OnJoinedRoom());
            });
            return true;
        }

        public static bool LeaveRoom() {
            if (!InRoom) {
                return false;
            }
            CurrentRoom = null;
            PhotonHandler.NextFrame(() => Call(t => t.OnLeftRoom()));
            return true;
        }

        // The handler went away with the world (quit, or the host's Reset): the connection is gone, no answers follow.
        internal static void Drop() {
            _connected = false;
            _connecting = false;
            CurrentRoom = null;
        }

        public static bool AllocateViewID(PhotonView view) {
            // IDs count up without reuse or a cap, so the thousandth spills into the next actor's
            // range; PUN reuses freed IDs and throws when a player's range is spent.
            view.ViewID = LocalPlayer.ActorNumber * 1000 + ++_lastViewID;
            return true;
        }
    }
}
