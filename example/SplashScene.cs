// "Splash": the camera and the fading splash canvas, the bundle, network and Discord managers, an EventSystem.
using UnityEngine;
using UnityEngine.EventSystems;
using static Build;

public static class SplashScene {
    public static void Build() {
        var cam = Obj<Camera>("Main Camera");
        cam.tag = "MainCamera";
        cam.gameObject.AddComponent<AudioListener>();

        var canvas = Obj<Canvas>("Splash Canvas");
        canvas.renderMode = RenderMode.ScreenSpaceOverlay;
        var fade = Obj<CanvasGroup>("Fade", canvas.transform);
        fade.alpha = 0f;
        var online = Obj<CanvasGroup>("Require Online", canvas.transform);
        online.alpha = 0f;
        var splash = canvas.gameObject.AddComponent<SplashScreen>();
        splash.canvasFade = fade;
        splash.RequireOnline = online;
        splash.OnlineText = Text("Online Text", online.transform);
        splash.cam = cam;

        Obj<BundleManager>("BundleManager");
        // Discord sits under the network manager, which stays loaded when the Splash scene goes
        var net = Obj<SeamlessNetManager>("SeamlessNetManager");
        net.PlayerPrefab = Scenes.Player;
        Obj<DiscordManager>("DiscordManager", net.transform);
        Obj<EventSystem>("EventSystem");
    }
}
