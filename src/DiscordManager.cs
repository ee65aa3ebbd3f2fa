using UnityEngine;
using UnityEngine.Events;

[System.Serializable]
public class DiscordJoinEvent : UnityEvent<string> { }

[System.Serializable]
public class DiscordSpectateEvent : UnityEvent<string> { }

[System.Serializable]
public class DiscordJoinRequestEvent : UnityEvent<DiscordRpc.DiscordUser> { }

public class DiscordManager : MonoBehaviour {
    public static DiscordManager Instance;

    public DiscordRpc.RichPresence presence = new DiscordRpc.RichPresence();
    private string applicationId = "YOUR_DISCORD_APPLICATION_ID";
    private string optionalSteamId = "YOUR_STEAM_APP_ID";
    public DiscordRpc.DiscordUser joinRequest;

    public UnityEvent onConnect;
    public UnityEvent onDisconnect;
    public UnityEvent hasResponded;
    public DiscordJoinEvent onJoin;
    public DiscordJoinEvent onSpectate;
    public DiscordJoinRequestEvent onJoinRequest;

    private DiscordRpc.EventHandlers handlers;

    public void RequestRespondYes() {
        Debug.Log("Discord: responding yes to Ask to Join request");
        DiscordRpc.Respond(joinRequest.userId, DiscordRpc.Reply.Yes);
        hasResponded.Invoke();
    }

    public void RequestRespondNo() {
        Debug.Log("Discord: responding no to Ask to Join request");
        DiscordRpc.Respond(joinRequest.userId, DiscordRpc.Reply.No);
        hasResponded.Invoke();
    }

    public void ReadyCallback(ref DiscordRpc.DiscordUser connectedUser) {
        Debug.Log(string.Format("Discord: connected to {0}#{1}: {2}",
            connectedUser.username, connectedUser.discriminator, connectedUser.userId));
        onConnect.Invoke();
    }

    public void DisconnectedCallback(int errorCode, string message) {
        Debug.Log(string.Format("Discord: disconnect {0}: {1}", errorCode, message));
        onDisconnect.Invoke();
    }

    public void ErrorCallback(int errorCode, string message) {
        Debug.Log(string.Format("Discord: error {0}: {1}", errorCode, message));
    }

    public void JoinCallback(string secret) {
        Debug.Log("Discord: join");
        onJoin.Invoke(secret);
        SeamlessNetManager.Instance.DiscordJoin(secret);
    }

    public void SpectateCallback(string secret) {
        Debug.Log("Discord: spectate");
        onSpectate.Invoke(secret);
    }

    public void RequestCallback(ref DiscordRpc.DiscordUser request) {
        Debug.Log(string.Format("Discord: join request {0}#{1}: {2}",
            request.username, request.discriminator, request.userId));
        joinRequest = request;
        #if UNITY_STANDALONE_WIN
        if(SeamlessNetManager.Instance.IsFull) {
            RequestRespondNo();
        }
        else {
            RequestRespondYes();
        }
        #endif
        onJoinRequest.Invoke(request);
    }

    void Start() {
        Debug.Log("Discord: init");
        handlers = new DiscordRpc.EventHandlers();
        handlers.readyCallback += ReadyCallback;
        handlers.disconnectedCallback += DisconnectedCallback;
        handlers.errorCallback += ErrorCallback;
        handlers.joinCallback += JoinCallback;
        handlers.spectateCallback += SpectateCallback;
        handlers.requestCallback += RequestCallback;
        DiscordRpc.Initialize(applicationId, ref handlers, true, optionalSteamId);
        Instance = this;
    }

    void Update() {
        DiscordRpc.RunCallbacks();
    }
	
    public void UpdatePresence(string state, BiomeTriggers.Biome location)
    {
        presence.state = state;

        switch(location)
        {
            case BiomeTriggers.Biome.bay:
                presence.largeImageKey = "20190306180430_1";
                presence.largeImageText = "In the Bay";
                presence.details = "In the Bay";
                break;
            case BiomeTriggers.Biome.beach:
                presence.largeImageKey = "20190314100203_1";
                presence.largeImageText = "On the Beach";
                presence.details = "On the Beach";
                break;
            case BiomeTriggers.Biome.cave:
                presence.largeImageKey = "20190314100405_1";
                presence.largeImageText = "In the Caves";
                presence.details = "In the Caves";
                break;
            case BiomeTriggers.Biome.mountains:
                presence.largeImageKey = "20190306175959_1";
                presence.largeImageText = "Over the Mountains";
                presence.details = "Over the Mountains";
                break;
            case BiomeTriggers.Biome.ocean:
                presence.largeImageKey = "20190314100203_1";
                presence.largeImageText = "Out in the Ocean";
                presence.details = "Out in the Ocean";
                break;
            case BiomeTriggers.Biome.river:
                presence.largeImageKey = "20190313173654_2";
                presence.largeImageText = "On the River";
                presence.details = "On the River";
                break;
            case BiomeTriggers.Biome.snow:
                presence.largeImageKey = "20190306175101_1";
                presence.largeImageText = "In the Snow";
                presence.details = "In the Snow";
                break;
            default:
                presence.details = "Flying High";
                presence.largeImageKey = "20190306180430_1";
                presence.largeImageText = "Flying High";
                break;
        }
        DiscordRpc.UpdatePresence(presence);
    }
    public void UpdateJoin(string roomName, int players, int maxPlayers) {
        presence.joinSecret = roomName;

        presence.partySize = players;
        presence.partyMax = maxPlayers;
        presence.partyId = roomName + "i";
        DiscordRpc.UpdatePresence(presence);
    }

    private void OnDestroy() {
        Debug.Log("Discord: shutdown");
        DiscordRpc.Shutdown();
        Instance = null;
    }
}
