// The start's commands (one a line) and what a player would see.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using InControl;
using Photon.Pun;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Commands {
    /// <summary>
    /// Splits at the first space only, so "frames 10" gives the command "frames" and the argument
    /// "10". A blank or all-space line reaches case "" and does nothing. Returns false only for
    /// "quit"; every other line, known or not, returns true.
    /// </summary>
    public static bool Run(string line) {
        string[] parts = line.Trim().Split(' ', 2);
        string rest = parts.Length > 1 ? parts[1].Trim() : "";
        switch (parts[0]) {
            case "": break;
            case "frames": Host.Step(int.Parse(rest)); break;
            case "hold": Host.SetKey(Key(rest), true); break;
            case "release": Host.SetKey(Key(rest), false); break;
            // The key is down across one Host.Step and up across the next, so a tap is seen both
            // as held and as released.
            case "press":
                Host.SetKey(Key(rest), true);
                Host.Step();
                Host.SetKey(Key(rest), false);
                Host.Step();
                break;
            case "mouse":
                string[] d = rest.Split(' ');
                Host.MouseDelta(Number(d[0]), Number(d[1]));
                break;
            // Expects a control name and one or two numbers, as in "pad LeftStick 0.5 -1"; a
            // missing second number becomes 0. A gamepad device is attached first when none is, so
            // ActiveDevice has a device to set.
            case "pad":
                string[] p = rest.Split(' ');
                if (InputManager.Devices.Count == 0) InputManager.AttachDevice(new InputDevice("Gamepad"));
                InputManager.ActiveDevice.Set(p[0], Number(p[1]), p.Length > 2 ? Number(p[2]) : 0f);
                break;
            case "click": Host.Click(rest); Host.Step(); break;
            // The argument must contain " =" between a target and its text. For "type Name = Bob",
            // " =" is at index 4, so the target is "Name"; the text starts two characters later
            // and is "Bob" once the leading space is trimmed.
            case "type":
                int eq = rest.IndexOf(" =", StringComparison.Ordinal);
                Host.Type(rest.Substring(0, eq), rest.Substring(eq + 2).TrimStart());
                Host.Step();
                break;
            case "slide": Host.Slide(Number(rest)); Host.Step(); break;
            // Only the exact word "up" makes the server reachable; any other argument makes it
            // unreachable.
            case "server": PhotonNetwork.ServerReachable = rest == "up"; break;
            // The first five characters of the argument are skipped whatever they are, so "discord
            // join abc" passes "abc".
            case "discord": DiscordRpc.Join(rest.Substring("join ".Length)); break;
            case "state": Console.WriteLine(State()); break;
            case "scene": Console.WriteLine(SceneList()); break;
            case "quit": return false;
            default: Console.WriteLine("unknown command: " + line); break;
        }
        return true;
    }

    /// <summary>
    /// With the invariant culture, a dot is the decimal separator whatever the machine's locale.
    /// </summary>
    static float Number(string text) {
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// The match ignores case, so "space" and "Space" both give KeyCode.Space.
    /// </summary>
    static KeyCode Key(string name) {
        return (KeyCode)Enum.Parse(typeof(KeyCode), name, true);
    }

    /// <summary>
    /// Each line reports one part of the running game, and sections whose singleton is absent are
    /// left out. TrimEnd drops the newline after the last line.
    /// </summary>
    public static string State() {
        var s = new StringBuilder();
        s.AppendLine($"frame {Time.frameCount}  time {Time.time:0.00}s  timeScale {Time.timeScale}");
        BirdMovement bird = BirdMovement.Instance;
        if (bird != null)
            s.AppendLine($"bird at {bird.transform.position}  velocity {bird.Rigidbody.velocity}  speed {bird.Rigidbody.velocity.magnitude:0.0}  trick {bird._TrickState}  perched {bird._TrickState == BirdMovement.Tricks.Perch}  in water {BirdMovement.InWater}");
        if (MainMenu.Instance != null) {
            GameObject selected = EventSystem.current != null ? EventSystem.current.currentSelectedGameObject : null;
            s.AppendLine($"paused {MainMenu.Instance.Paused}  menu {MainMenu.Instance.Controller.current}  selected {(selected != null ? selected.name : "none")}");
        }
        foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>())
            if (Visible(text)) s.AppendLine($"  text {text.name}: {text.text}");
        foreach (string label in Host.GuiLabels) s.AppendLine("  gui " + label.Replace("\n", " "));
        DayNightController sky = DayNightController.Instance;
        if (sky != null)
            s.AppendLine($"day/night yValue {sky.yValue:0.00}  day {sky.currentDay}  weather {sky.currentWeather._Type}  sun {sky._SunLight.intensity:0.00}  moon {sky.MoonLight.intensity:0.00}");
        s.AppendLine($"food {BirdController.foodCount}  network {SeamlessNetManager.ManagerState}{(PhotonNetwork.InRoom ? "  room " + PhotonNetwork.CurrentRoom.Name : "")}");
        foreach (MusicTrigger rune in UnityEngine.Object.FindObjectsOfType<MusicTrigger>())
            if (rune.musicSource != null && rune.musicSource.isPlaying) s.AppendLine($"song playing {rune.musicClip.name}");
        var sounds = new List<string>();
        // A source at volume 0 is left out even while it is playing.
        foreach (AudioSource source in UnityEngine.Object.FindObjectsOfType<AudioSource>())
            if (source.isPlaying && source.volume > 0f) sounds.Add(source.clip.name);
        s.AppendLine("sounds: " + string.Join(", ", sounds));
        foreach (CaveLight cave in UnityEngine.Object.FindObjectsOfType<CaveLight>()) {
            Light light = cave.GetComponent<Light>();
            s.AppendLine($"cave light {(light.enabled ? "on" : "off")}  intensity {light.intensity:0.00}");
        }
        return s.ToString().TrimEnd();
    }

    // Shown: active, with text, under no faded-out canvas group.
    static bool Visible(Text text) {
        if (!text.isActiveAndEnabled || string.IsNullOrEmpty(text.text)) return false;
        // Walks from the text up to the root, so a faded CanvasGroup on any ancestor hides it; an
        // alpha of 0.01 or less counts as faded.
        for (Transform t = text.transform; t != null; t = t.parent) {
            CanvasGroup group = t.GetComponent<CanvasGroup>();
            if (group != null && group.alpha <= 0.01f) return false;
        }
        return true;
    }

    /// <summary>
    /// Lists every loaded scene with its whole hierarchy. Each object is indented two spaces per
    /// depth, so roots start two spaces in and their children four.
    /// </summary>
    public static string SceneList() {
        var s = new StringBuilder();
        for (int i = 0; i < SceneManager.sceneCount; i++) {
            Scene scene = SceneManager.GetSceneAt(i);
            s.AppendLine("scene " + scene.name);
            foreach (GameObject root in scene.GetRootGameObjects()) List(s, root.transform, 1);
        }
        return s.ToString().TrimEnd();
    }

    static void List(StringBuilder s, Transform t, int depth) {
        // Positions are world positions. " (inactive)" marks any object not active in the
        // hierarchy, including one that is inactive only through a parent.
        s.AppendLine($"{new string(' ', depth * 2)}{t.name} {t.position} layer {t.gameObject.layer} tag {t.gameObject.tag}{(t.gameObject.activeInHierarchy ? "" : " (inactive)")}");
        for (int i = 0; i < t.childCount; i++) List(s, t.GetChild(i), depth + 1);
    }
}
