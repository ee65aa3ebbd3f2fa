// Online play through the Photon stand-in, and the game's online layer over it.
using Photon.Pun;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

/// <summary>
/// Checks the online layer over Photon: staying offline when the server can't be reached, joining a
/// room later from the menu, Discord joins, and RPCs within a room. PhotonNetwork.ServerReachable
/// is set before or during a test to choose whether connecting succeeds. Bird counts from
/// FindObjectsOfType show which RPCs spawn or remove players.
/// </summary>
public class NetTests {
    [Fact]
    public void UnreachableServerLeavesTheGameOfflineUntilGoOnlineJoinsARoom() => Fresh.Run(() => {
        // Set before Play.Start so that the first connection attempt fails; the bird still spawns
        // and the Go Online button shows.
        PhotonNetwork.ServerReachable = false;
        Play.Start();
        Assert.Equal(SeamlessNetManager.NetState.Offline, SeamlessNetManager.ManagerState);
        Assert.NotNull(Play.Bird);
        Assert.True(MainMenu.Instance.GoOnlineButton.gameObject.activeSelf);

        Play.Run("press S", "press Return");
        // Presses S up to five times until "go online" is selected; Return enters the online
        // state, and within 900 frames the failure back button appears.
        Play.Until(() => { Play.Run("press S"); return EventSystem.current.currentSelectedGameObject.name == "go online"; }, 5);
        Play.Run("press Return", "frames 30");
        Assert.Equal(MenuController._state.online, MainMenu.Instance.Controller.current);
        Play.Until(() => MainMenu.Instance.OnlineFailBack.gameObject.activeSelf, 900);
        Assert.Equal(SeamlessNetManager.NetState.Offline, SeamlessNetManager.ManagerState);

        // With the server reachable, Escape returns to the options and Return on "go online" joins
        // a room as its only player, hiding the button.
        PhotonNetwork.ServerReachable = true;
        Play.Run("press Escape", "frames 30");
        Assert.Equal(MenuController._state.options, MainMenu.Instance.Controller.current);
        Play.Run("press Return", "frames 30");
        Play.Until(() => SeamlessNetManager.ManagerState == SeamlessNetManager.NetState.InRoom);
        Assert.Equal(1, PhotonNetwork.CurrentRoom.PlayerCount);
        Assert.False(MainMenu.Instance.GoOnlineButton.gameObject.activeSelf);
    });

    [Fact]
    public void DiscordJoinTakesThePlayerIntoTheFriendsRoomFromARoomOrOffline() => Fresh.Run(() => {
        Play.Start();
        // The first start joins the room "Islands"; a Discord join moves to the named room and
        // sets it as the presence join secret.
        Assert.Equal("Islands", PhotonNetwork.CurrentRoom.Name);
        Play.Run("discord join Friends", "frames 10");
        Assert.Equal("Friends", PhotonNetwork.CurrentRoom.Name);
        Assert.Equal("Friends", DiscordRpc.LastPresence.joinSecret);

        SeamlessNetManager.Instance.Disconnect();
        // Works from offline too: after Disconnect the join connects and enters "Cousins".
        Play.Run("frames 5", "discord join Cousins", "frames 10");
        Assert.Equal(SeamlessNetManager.NetState.InRoom, SeamlessNetManager.ManagerState);
        Assert.Equal("Cousins", PhotonNetwork.CurrentRoom.Name);
    });

    [Fact]
    public void InARoomRpcsToAllRunHereAndToOthersReachNobody() => Fresh.Run(() => {
        Play.Start();
        Assert.Equal(SeamlessNetManager.NetState.InRoom, SeamlessNetManager.ManagerState);
        Assert.True(SeamlessNetManager.isHost);
        Play.Fly();
        // As host in a room, the flip sent to all runs here at once, and a tweet adds no bird.
        Play.Run("press F");
        Assert.Equal(BirdMovement.Tricks.Flip, Play.Bird._TrickState);
        int birds = Object.FindObjectsOfType<BirdController>().Length;
        Play.Run("press T", "frames 10");
        Assert.Equal(birds, Object.FindObjectsOfType<BirdController>().Length);
        // Another player's bird announced in the room goes when the player disconnects.
        Play.Bird.GetComponent<PhotonView>().RPC("SpawnNewPlayer", RpcTarget.All, Vector3.zero, Quaternion.identity, 2001, 2002);
        Play.Run("frames 5");
        Assert.Equal(birds + 1, Object.FindObjectsOfType<BirdController>().Length);

        SeamlessNetManager.Instance.Disconnect();
        Play.Run("frames 5");
        Assert.Equal(SeamlessNetManager.NetState.Offline, SeamlessNetManager.ManagerState);
        Assert.False(PhotonNetwork.IsConnected);
        // Disconnecting goes offline and removes the other player's bird again.
        Assert.Equal(birds, Object.FindObjectsOfType<BirdController>().Length);
    });
}
