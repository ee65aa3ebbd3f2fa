// Stand-in for Photon Realtime's Player (game server, in-process): a player's actor number and its tag object.
namespace Photon.Realtime {
    public class Player {
        public int ActorNumber { get; private set; }
        public object TagObject;

        public Player(int actorNumber) {
            ActorNumber = actorNumber;
        }
    }
}
