// Stand-in for DiscordRpc (discord-rpc Unity wrapper): no Discord client here; keeps the handlers, logs presence updates and
// delivers the joins the host hands it.
using System.Collections.Generic;
using UnityEngine;

public class DiscordRpc {
    public delegate void ReadyCallback(ref DiscordUser connectedUser);
    public delegate void DisconnectedCallback(int errorCode, string message);
    public delegate void ErrorCallback(int errorCode, string message);
    public delegate void JoinCallback(string secret);
    public delegate void SpectateCallback(string secret);
    public delegate void RequestCallback(ref DiscordUser request);

    public struct EventHandlers {
        public ReadyCallback readyCallback;
        public DisconnectedCallback disconnectedCallback;
        public ErrorCallback errorCallback;
        public JoinCallback joinCallback;
        public SpectateCallback spectateCallback;
        public RequestCallback requestCallback;
    }

    [System.Serializable]
    public class RichPresence {
        public string state;
        public string details;
        public string largeImageKey;
        public string largeImageText;
        public string partyId;
        public int partySize;
        public int partyMax;
        public string joinSecret;

        internal RichPresence Copy() => (RichPresence)MemberwiseClone();
    }

    [System.Serializable]
    public struct DiscordUser {
        public string userId;
        public string username;
        public string discriminator;
        public string avatar;
    }

    public enum Reply { No = 0, Yes = 1, Ignore = 2 }

    public static EventHandlers Handlers { get; private set; }
    public static RichPresence LastPresence { get; private set; }
    static readonly Queue<string> joins = new Queue<string>();

    /// <summary>
    /// This only keeps the handlers: the application id, autoRegister and Steam id are ignored and
    /// no connection is opened, where the wrapper starts the Discord client connection.
    /// </summary>
    public static void Initialize(string applicationId, ref EventHandlers handlers, bool autoRegister, string optionalSteamId) {
        Handlers = handlers;
    }

    public static void UpdatePresence(RichPresence presence) {
        LastPresence = presence.Copy();
        Debug.Log($"Discord presence: state={presence.state} details={presence.details} image={presence.largeImageKey} " +
            $"partyId={presence.partyId} partySize={presence.partySize}/{presence.partyMax}");
    }

    // The host's addition: a friend's join with its secret, as the Discord client sends it, for the next RunCallbacks.
    public static void Join(string secret) {
        joins.Enqueue(secret);
    }

    public static void RunCallbacks() {
        while (joins.Count > 0) { string secret = joins.Dequeue(); Handlers.joinCallback?.Invoke(secret); }
    }

    /// <summary>
    /// Empty: the reply goes nowhere, where the wrapper passes it to Discord for the join request.
    /// </summary>
    public static void Respond(string userId, Reply reply) { }

    public static void Shutdown() {
        Handlers = default;
    }
}
