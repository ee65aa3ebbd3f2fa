// Registers what each of the game's scenes holds, and the player prefab, with the Unity stand-in.
using UnityEngine;

public static class Scenes {
    public static GameObject Player;

    public static void Register() {
        Player = Host.Prefab(PlayerPrefab.Build);
        Host.RegisterScene("Splash", SplashScene.Build);
        Host.RegisterScene("Islands", IslandsScene.Build);
        Host.RegisterScene("Islands_Details", DetailsScene.Build);
        Host.RegisterScene("UI", UIScene.Build);
    }
}
