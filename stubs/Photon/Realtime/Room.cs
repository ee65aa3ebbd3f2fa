// Stand-in for Photon Realtime's Room (game server, in-process): a named room with its players and its size limit.
using System.Collections.Generic;

namespace Photon.Realtime {
    public class Room {
        public string Name { get; private set; }
        public int MaxPlayers { get; private set; }
        public Dictionary<int, Player> Players { get; } = new Dictionary<int, Player>();
        public int PlayerCount => Players.Count;

        public Room(string name, int maxPlayers) {
            Name = name;
            MaxPlayers = maxPlayers;
        }
    }
}
