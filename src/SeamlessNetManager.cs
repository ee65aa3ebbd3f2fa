using System.Collections;
using Photon.Pun;
using Photon.Realtime;
using UnityEngine;

// The online layer over Photon: connects, joins a room, spawns the local bird and announces it to the others.
// Lives in the Splash scene and stays loaded when the Splash scene is unloaded.
public class SeamlessNetManager : MonoBehaviourPunCallbacks {
    public enum NetState {
        Offline,
        WaitingOnConnect,
        Connected,
        InRoom
    }

    public static SeamlessNetManager Instance;
    public static NetState ManagerState = NetState.Offline;
    public static bool isHost;

    public GameObject PlayerPrefab;
    public string RoomName = "Islands";
    public int MaxPlayers = 8;
    public float ConnectTimeout = 10f;

    private bool _joinWhenConnected;
    private string _roomToJoin;
    private Coroutine _connListener;

    /// <summary>
    /// A room MaxPlayers of 0 means no limit in Photon, so such a room is never full.
    /// </summary>
    public bool IsFull {
        get {
            var room = PhotonNetwork.CurrentRoom;
            return room != null && room.MaxPlayers > 0 && room.PlayerCount >= room.MaxPlayers;
        }
    }

    void Awake() {
        if (Instance != null && Instance != this) {
            // Only the duplicate component is destroyed, not its GameObject.
            Destroy(this);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
        // Taken from Photon, so a manager created while already online starts in the right state.
        ManagerState = PhotonNetwork.InRoom ? NetState.InRoom : PhotonNetwork.IsConnected ? NetState.Connected : NetState.Offline;
    }

    // Splash: reach the master server (or go back to it from a room).
    public void Connect() {
        Connect(false);
    }

    private void Connect(bool prompt) {
        if (PhotonNetwork.InRoom) {
            // OnLeftRoom then sets Connected, and it joins again if _joinWhenConnected is set.
            PhotonNetwork.LeaveRoom();
            return;
        }
        if (PhotonNetwork.IsConnected) {
            ManagerState = NetState.Connected;
            if (_joinWhenConnected) {
                JoinARoom();
            }
            return;
        }
        ManagerState = NetState.WaitingOnConnect;
        PhotonNetwork.ConnectUsingSettings();
        // Only one timeout runs per connection attempt.
        if (_connListener != null) {
            StopCoroutine(_connListener);
        }
        _connListener = StartCoroutine(ConnListener(prompt));
    }

    // The local bird is in the world: a connection still on its way settles on its own, without a timeout.
    public static void KillConnListener() {
        if (Instance != null && Instance._connListener != null) {
            Instance.StopCoroutine(Instance._connListener);
            Instance._connListener = null;
        }
    }

    // Waits on a connection attempt, gives up after ConnectTimeout, and keeps the online prompt up to date.
    private IEnumerator ConnListener(bool prompt) {
        float start = Time.realtimeSinceStartup;
        // Also waits while connected with a join pending, so the room join counts toward the same
        // timeout. Real time is used, so time scale has no effect.
        while (ManagerState == NetState.WaitingOnConnect || (_joinWhenConnected && ManagerState == NetState.Connected)) {
            float waited = Time.realtimeSinceStartup - start;
            if (waited > ConnectTimeout) {
                _joinWhenConnected = false;
                Disconnect();
                break;
            }
            if (prompt && MainMenu.Instance != null) {
                MainMenu.Instance.SetOnlineStatus(ManagerState == NetState.WaitingOnConnect ? "Connecting" : "Joining a room");
                // Cycles through 0 to 3, three steps a second. For example, 1.4 s waited gives 4 %
                // 4 = 0.
                MainMenu.Instance.SetOnilneDotAnim((int)(waited * 3f) % 4);
            }
            yield return null;
        }
        _connListener = null;
        if (!prompt || MainMenu.Instance == null) {
            yield break;
        }
        MainMenu.Instance.SetOnilneDotAnim(0);
        if (ManagerState == NetState.InRoom) {
            MainMenu.Instance.SetOnlineStatus("Online");
            yield return new WaitForSecondsRealtime(1f);
            MainMenu.Instance.ShowOnlineFade(false);
        } else {
            MainMenu.Instance.SetOnlineStatus("Could not reach the server");
            MainMenu.Instance.ShowOnlineBack(true);
        }
    }

    public void JoinARoom() {
        PhotonNetwork.JoinOrCreateRoom(_roomToJoin ?? RoomName, new RoomOptions { MaxPlayers = MaxPlayers }, null);
        // A Discord room name is used for one join only, then RoomName applies again.
        _roomToJoin = null;
    }

    // Main menu at start: go online and join a room, where the local bird is announced.
    public void ConnectAndSpawn() {
        _joinWhenConnected = true;
        Connect(false);
    }

    // The main menu's Go Online button: the same, with the online prompt showing the progress.
    public void GoOnline() {
        // Ignored unless fully offline, so a running attempt is not restarted.
        if (ManagerState != NetState.Offline) {
            return;
        }
        MainMenu.Instance.ShowOnlineFade(true);
        MainMenu.Instance.ShowOnlineBack(false);
        MainMenu.Instance.SetOnlineStatus("Connecting");
        _joinWhenConnected = true;
        Connect(true);
    }

    public void Disconnect() {
        _joinWhenConnected = false;
        _roomToJoin = null;
        // Also disconnects while a connection is still on its way, to cancel it.
        if (PhotonNetwork.IsConnected || ManagerState == NetState.WaitingOnConnect) {
            PhotonNetwork.Disconnect();
        }
        // OnDisconnected comes later and finds the state Offline, so the room's other birds go here.
        if (ManagerState == NetState.InRoom) {
            BirdMovement.DestroyNonInstanceBirds();
        }
        ManagerState = NetState.Offline;
    }

    // Discord: the join secret is the friend's room name.
    public void DiscordJoin(string secret) {
        // While a connection is still on its way, only the flags are set, and OnConnectedToMaster
        // joins the secret room.
        _roomToJoin = secret;
        _joinWhenConnected = true;
        if (ManagerState == NetState.InRoom) {
            PhotonNetwork.LeaveRoom();
        } else if (ManagerState == NetState.Connected) {
            JoinARoom();
        } else if (ManagerState == NetState.Offline) {
            Connect();
        }
    }

    public void SpawnNewPlayer(Vector3 pos, Quaternion rot) {
        var bird = Instantiate(PlayerPrefab, pos, rot);
        if (ManagerState == NetState.InRoom) {
            Announce(bird);
        }
    }

    // Sends BirdController's SpawnNewPlayer RPC so that the others instantiate this bird with its view ids.
    private void Announce(GameObject bird) {
        var views = bird.GetComponentsInChildren<PhotonView>();
        foreach (var view in views) {
            // Views that have no id yet get one before the RPC, so the others receive usable ids.
            if (view.ViewID == 0) {
                PhotonNetwork.AllocateViewID(view);
            }
        }
        // The bird needs at least two PhotonViews. Their order is GetComponentsInChildren's
        // hierarchy order, and the receiving side must expect the same order.
        views[0].RPC("SpawnNewPlayer", RpcTarget.Others, bird.transform.position, bird.transform.rotation, views[0].ViewID, views[1].ViewID);
    }

    public override void OnConnectedToMaster() {
        Debug.Log("SeamlessNetManager: connected");
        ManagerState = NetState.Connected;
        if (_joinWhenConnected) {
            JoinARoom();
        }
    }

    public override void OnDisconnected(DisconnectCause cause) {
        Debug.Log("SeamlessNetManager: offline (" + cause + ")");
        // Read before the state is overwritten, to know whether other birds must be removed.
        bool wasInRoom = ManagerState == NetState.InRoom;
        ManagerState = NetState.Offline;
        isHost = false;
        _joinWhenConnected = false;
        if (wasInRoom) {
            BirdMovement.DestroyNonInstanceBirds();
        }
    }

    public override void OnJoinedRoom() {
        var room = PhotonNetwork.CurrentRoom;
        Debug.Log("SeamlessNetManager: in room " + room.Name + " (" + room.PlayerCount + "/" + room.MaxPlayers + ")");
        ManagerState = NetState.InRoom;
        isHost = PhotonNetwork.IsMasterClient;
        _joinWhenConnected = false;
        if (DiscordManager.Instance != null) {
            DiscordManager.Instance.UpdateJoin(room.Name, room.PlayerCount, room.MaxPlayers);
        }
        // A bird spawned before joining is announced here. SpawnNewPlayer announces only when
        // already in a room, so each bird is announced once.
        if (BirdController.Instance != null) {
            Announce(BirdController.Instance.gameObject);
        }
    }

    public override void OnLeftRoom() {
        ManagerState = PhotonNetwork.IsConnected ? NetState.Connected : NetState.Offline;
        isHost = false;
        BirdMovement.DestroyNonInstanceBirds();
        // Set when leaving a room to join another, such as a Discord join.
        if (_joinWhenConnected) {
            JoinARoom();
        }
    }
}
