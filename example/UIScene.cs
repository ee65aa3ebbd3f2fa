// The "UI" scene: the main menu with its options panels, the pickups overlay, the tutorial and the highlighter.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using B = Build;

/// <summary>
/// Builder registered for the "UI" scene: one call lays out the whole MainMenu hierarchy, its
/// menus' controller navigations, the PickupsUI overlay and the TutorialManager, and wires each
/// into the fields its components read.
/// </summary>
public static class UIScene {
    public static void Build() {
        // First: the navigations select their first button in OnEnable through EventSystem.current.
        B.Obj<EventSystem>("EventSystem");

        // These three assets are made once and shared: globals goes to both Settings and
        // PickupsUI, and the two input value sets go to Settings only.
        var globals = ScriptableObject.CreateInstance<GlobalValues>();
        var controllerValues = ScriptableObject.CreateInstance<InputValues>();
        var keyboardValues = ScriptableObject.CreateInstance<InputValues>();
        globals.name = "GlobalValues";
        controllerValues.name = "Controller Input Values";
        keyboardValues.name = "Keyboard Input Values";
        // One mixer backs both groups and both snapshots made further down; the SFX group serves
        // both Settings and the menu's click sound.
        var mixer = new AudioMixer { name = "Mixer" };
        var sfxGroup = new AudioMixerGroup { name = "SFX", audioMixer = mixer };
        var musicGroup = new AudioMixerGroup { name = "Music", audioMixer = mixer };

        // The root carries the Canvas, MainMenu, MenuController and CanvasScaler on one object;
        // every menu panel hangs under its "Menu" CanvasGroup child, which ui points at.
        GameObject root = B.Obj("MainMenu");
        root.AddComponent<Canvas>();
        var menu = root.AddComponent<MainMenu>();
        var controller = root.AddComponent<MenuController>();
        menu.CanvasScaleRef = root.AddComponent<CanvasScaler>();
        menu.Controller = controller;
        menu._canvasGroup = B.Obj<CanvasGroup>("Menu", root.transform);
        Transform ui = menu._canvasGroup.transform;
        // Only Btn fills this list; option row buttons from Row go straight through B.Button and
        // never land here.
        var buttons = new List<Button>();

        // AddListener appends, so menu.PlaySound runs after any listener B.Button already
        // attached; the title, options, back, online, community and credits buttons all come
        // through here.
        Button Btn(string label, Transform parent, UnityAction onClick) {
            Button b = B.Button(label, parent, onClick);
            b.onClick.AddListener(menu.PlaySound);
            buttons.Add(b);
            return b;
        }
        // B.Set names the navigation's field as a string, so renaming _selectables would go
        // unnoticed by the compiler; the list copies items in their given order.
        SelectableControllerNavigation Nav(GameObject go, params Selectable[] items) {
            var nav = go.AddComponent<SelectableControllerNavigation>();
            B.Set(nav, "_selectables", new List<Selectable>(items));
            return nav;
        }
        // Explicit mode with only left and right set leaves up and down null, so those directions
        // lead nowhere from this button.
        void Sideways(Button b, Button left, Button right) {
            b.navigation = new Navigation { mode = Navigation.Mode.Explicit, selectOnLeft = left, selectOnRight = right };
        }

        menu.TitleImage = B.Obj<Image>("TitleImage", ui).gameObject;
        menu.BlackFadeBG = B.Obj<Image>("BlackFadeBG", ui).gameObject;
        menu.MainMenuTextColor = Color.white;
        menu.PauseMenuTextColor = new Color(1f, 0.95f, 0.85f);
        menu.isTitle = true;

        menu.TitleGroup = B.Obj("TitleGroup", ui);
        Transform title = menu.TitleGroup.transform;
        Button start = Btn("start", title, menu.StartGame);
        // GetComponentInChildren returns the first Text on the start button or below it, so
        // resumeText is the start button's own label.
        menu.resumeText = start.GetComponentInChildren<Text>();
        menu.TutorialButton = Btn("tutorial", title, menu.ShowTutorial);
        Button options = Btn("options", title, () => menu.ToggleOptions(false));
        Button community = Btn("community", title, menu.OpenCommunity);
        Button credits = Btn("credits", title, menu.OpenCredits);
        Button quit = Btn("quit", title, menu.ExitGame);
        controller.TitleNav = Nav(menu.TitleGroup, start, menu.TutorialButton, options, community, credits, quit);
        menu.PressStartLabel = B.Text("PressStartLabel", ui, "press start");
        menu.CopyrightLabel = B.Text("CopyrightLabel", ui, "(c) lantern works");

        menu.OptionsGroup = B.Obj("OptionsGroup", ui);
        menu.OptionsGroup.SetActive(false);
        menu.OptionsButtons = B.Obj("OptionsButtons", menu.OptionsGroup.transform);
        Transform optionButtons = menu.OptionsButtons.transform;

        // Settings and its panels stay active until its Awake: it reads the rows' texts, loads the saved options and
        // hides itself; an options button shows it again with one panel.
        var settings = B.Obj<GraphicsOptions>("Settings", ui);
        // Settings sits under ui beside OptionsGroup, not inside it, so the inactive OptionsGroup
        // doesn't stop it from waking; the three panels are its children.
        GameObject graphics = B.Obj("Graphics", settings.transform), sound = B.Obj("Sound", settings.transform);
        GameObject gameplay = B.Obj("Gameplay", settings.transform);
        // Settings itself is listed along with its panels, so Show can hide it in the same loop
        // before turning it back on.
        menu.OptionsChildren = new[] { settings.gameObject, graphics, sound, gameplay };
        // For the graphics button: all four OptionsChildren and OptionsButtons go off, graphics
        // goes on, then Settings, and only then SwitchToGraphics runs, with graphics the only
        // panel active under Settings.
        UnityAction Show(GameObject panel, UnityAction switchTo) {
            return () => {
                foreach (GameObject child in menu.OptionsChildren) child.SetActive(false);
                menu.OptionsButtons.SetActive(false);
                panel.SetActive(true);
                settings.gameObject.SetActive(true);
                switchTo();
            };
        }
        // Go online sits with the options: the online prompt hides OptionsGroup and gives it back when it closes.
        controller.OptionsNav = Nav(menu.OptionsButtons,
            Btn("graphics", optionButtons, Show(graphics, controller.SwitchToGraphics)),
            Btn("sound", optionButtons, Show(sound, controller.SwitchToSound)),
            Btn("gameplay", optionButtons, Show(gameplay, controller.SwitchToGameplay)),
            menu.GoOnlineButton = Btn("go online", optionButtons, null),
            Btn("back", optionButtons, () => menu.ToggleOptions(true)));

        // For each panel, this holds the selectables in the order the rows and back buttons are
        // made; each list becomes that panel's navigation.
        var rows = new Dictionary<GameObject, List<Selectable>>();
        Button Row(GameObject panel, string label) {
            // Each row gets its label Text first and then the button, so a search over the row
            // finds the label before the button's text.
            Transform row = B.Obj(label + " Row", panel.transform).transform;
            B.Text(label + " Label", row, label);
            Button b = B.Button(label, row);
            if (!rows.ContainsKey(panel)) rows[panel] = new List<Selectable>();
            rows[panel].Add(b);
            return b;
        }
        // The outputs are serialized too (LoadSave refreshes all texts while it reads the first options).
        GraphicsOptions.LowIntOption LowInt(string label, string saveID, int max) {
            Button b = Row(graphics, label);
            // Both button and output come from the row's button; output is the first Text on or
            // under it, not the row's label.
            return new GraphicsOptions.LowIntOption { saveID = saveID, max = max, button = b, output = b.GetComponentInChildren<Text>() };
        }
        GraphicsOptions.IntOptions Int(GameObject panel, string label, string saveID, int value) {
            Button b = Row(panel, label);
            // Every integer option spans 0 to 100; only the default differs.
            return new GraphicsOptions.IntOptions { saveID = saveID, defaultValue = value, min = 0, max = 100, button = b, output = b.GetComponentInChildren<Text>() };
        }
        GraphicsOptions.BinaryOption Binary(string label, string saveID, bool on) {
            Button b = Row(gameplay, label);
            return new GraphicsOptions.BinaryOption { saveID = saveID, defaultOn = on, button = b, output = b.GetComponentInChildren<Text>() };
        }
        // All five low integer options sit on the graphics panel; their order matters, since index
        // 2, framerate cap, gives VsyncLabel.
        settings.lowIntOptions = new[] {
            LowInt("screen mode", "ScreenMode", 3), LowInt("quality", "Quality", 3), LowInt("framerate cap", "FramerateCap", 2),
            LowInt("resolution", "Resolution", 0), LowInt("language", "Language", 0),
        };
        // Rows land on each panel in this listing order, so gameplay starts with the controller,
        // mouse, controller look, mouse look and gyro sensitivity rows, followed by the eight
        // binary rows made next; indexes 5 and 6 are music and sounds volume.
        settings.intOptions = new[] {
            Int(gameplay, "controller sensitivity", "ControllerSensitivity", 50), Int(gameplay, "mouse sensitivity", "KeyboardSensitivity", 50),
            Int(gameplay, "controller look sensitivity", "ControllerFreeLookSensitivity", 50), Int(gameplay, "mouse look sensitivity", "KeyboardFreeLookSensitivity", 50),
            Int(sound, "master volume", "MasterVolume", 100), Int(sound, "music volume", "MusicVolume", 80), Int(sound, "sounds volume", "SFXVolume", 80),
            Int(gameplay, "gyro sensitivity", "GyroSensitivity", 50),
        };
        settings.binaryOptions = new[] {
            Binary("center dot", "CenterDot", true), Binary("invert keyboard", "KeyboardInvert", false),
            Binary("invert controller", "ControllerInvert", false), Binary("invert controller look", "ControllerInvertFreeLook", false),
            Binary("invert mouse look", "KeyboardInvertFreeLook", false), Binary("free look auto snap", "FreeLookAutoSnap", false),
            Binary("use gyro", "UseGyro", false), Binary("invert gyro", "InvertGyro", false),
        };
        settings.UltraWideResolutions = new[] { new Vector2(2560, 1080), new Vector2(3440, 1440) };
        // button.transform.parent is the row, and the row's first Text is the label made in Row,
        // so VsyncLabel is the "framerate cap" label rather than the value output.
        settings.VsyncLabel = settings.lowIntOptions[2].button.transform.parent.GetComponentInChildren<Text>();
        // intOptions[5] is "music volume" and [6] is "sounds volume"; reordering the array above
        // changes which labels these take.
        settings.MusicLabel = settings.intOptions[5].button.transform.parent.GetComponentInChildren<Text>();
        settings.SoundsLabel = settings.intOptions[6].button.transform.parent.GetComponentInChildren<Text>();
        settings.soundFX = sfxGroup;
        settings.music = musicGroup;
        settings.controllerValues = controllerValues;
        settings.keyboardValues = keyboardValues;
        settings.globalValues = globals;

        // Left/right on a button that is not an option row moves along its explicit navigation.
        Button apply = Btn("apply", graphics.transform, () => settings.ConfirmQuality());
        Button graphicsBack = Btn("back", graphics.transform, menu.ToggleBackOptions);
        // apply and back point at each other in both directions, so left or right from either one
        // jumps to the other.
        Sideways(apply, graphicsBack, graphicsBack);
        Sideways(graphicsBack, apply, apply);
        // The graphics navigation ends up with seven items: the five option rows, then apply, then
        // back.
        rows[graphics].AddRange(new[] { apply, graphicsBack });
        foreach (GameObject panel in new[] { sound, gameplay }) {
            Button back = Btn("back", panel.transform, menu.ToggleBackOptions);
            // A lone back button points at itself, so left and right keep the selection on it.
            Sideways(back, back, back);
            rows[panel].Add(back);
        }
        controller.GraphicsNav = Nav(graphics, rows[graphics].ToArray());
        controller.SoundNav = Nav(sound, rows[sound].ToArray());
        controller.GameplayNav = Nav(gameplay, rows[gameplay].ToArray());

        menu.OnlineFade = B.Obj<CanvasGroup>("OnlineFade", ui);
        menu.OnlineFade.alpha = 0;
        menu.OnlineFade.gameObject.SetActive(false);
        Transform online = menu.OnlineFade.transform;
        menu.OnlinePrompt = B.Text("OnlinePrompt", online);
        menu.DotAnimationText = B.Text("DotAnimationText", online);
        menu.OnlineFailBack = Btn("back", online, menu.CloseOnlinePrompt);
        // SwitchBack is appended after the listeners Btn gave this button, so it runs last on a
        // click.
        menu.OnlineFailBack.onClick.AddListener(controller.SwitchBack);
        menu.OnlineUISelector = B.Obj<Image>("OnlineUISelector", online).gameObject;
        controller.OnlineNav = Nav(menu.OnlineFade.gameObject, menu.OnlineFailBack);

        menu.CommunityContainer = B.Obj("CommunityContainer", ui);
        Transform communityUI = menu.CommunityContainer.transform;
        menu.MerchImages = B.Obj<Image>("MerchImages", communityUI).gameObject;
        menu.DiscordIcon = B.Obj<Image>("DiscordIcon", communityUI).gameObject;
        controller.CommunityNav = Nav(menu.CommunityContainer, Btn("merch", communityUI, menu.OpenMerch),
            Btn("discord", communityUI, menu.OpenDiscord), Btn("back", communityUI, menu.CloseCommunity));

        menu.CreditsContainer = B.Obj("CreditsContainer", ui);
        B.Text("Credits", menu.CreditsContainer.transform, "a lantern works game");
        controller.CreditsNav = Nav(menu.CreditsContainer, Btn("back", menu.CreditsContainer.transform, menu.CloseCredits));

        B.Obj<Highlighter>("Highlighter", ui).gameObject.AddComponent<Image>();
        // This array is taken after the last Btn call, so menu.Buttons holds all twenty: six
        // title, five options, apply, four back buttons (three panels and the online prompt),
        // three community and one credits.
        menu.Buttons = buttons.ToArray();
        menu.Mixer = mixer;
        // Both snapshots belong to the same mixer as the SFX and Music groups.
        menu.gameplaySnap = new AudioMixerSnapshot { name = "Gameplay", audioMixer = mixer };
        menu.pausedSnap = new AudioMixerSnapshot { name = "Paused", audioMixer = mixer };
        menu.ClickSound = B.Sfx("Click", 0.2f);
        // The click sound goes through the SFX group that Settings also holds as soundFX.
        menu.ClickSound.group = sfxGroup;

        // PickupsUI is its own root canvas outside MainMenu, with its own Canvas, CanvasGroup and
        // CanvasScaler.
        GameObject overlay = B.Obj("PickupsUI");
        overlay.AddComponent<Canvas>();
        overlay.AddComponent<CanvasGroup>();
        overlay.AddComponent<CanvasScaler>();
        var pickups = overlay.AddComponent<PickupsUI>();
        pickups.FadeToColor = B.Obj<Image>("FadeToColor", overlay.transform);
        // The color is black at zero alpha, so the fade starts fully transparent.
        pickups.FadeToColor.color = new Color(0, 0, 0, 0);
        pickups.CenterDot = B.Obj<Image>("CenterDot", overlay.transform);
        pickups.settings = globals;
        pickups.creditsHeartText = B.Text("CreditsHeartText", overlay.transform, "<3").gameObject;
        pickups.creditsHeartText.SetActive(false);
        pickups.creditHeartAnimators = new[] { pickups.creditsHeartText.AddComponent<Animator>() };

        var tutorial = B.Obj<TutorialManager>("Tutorial");
        Transform tutorialUI = tutorial.transform;
        tutorial.Canvas = tutorial.gameObject.AddComponent<CanvasGroup>();
        tutorial.ButtonSprite = B.Obj<Image>("ButtonSprite", tutorialUI);
        tutorial.BumpersIcons = B.Obj("BumpersIcons", tutorialUI);
        tutorial.PS4Bumpers = B.Obj("PS4Bumpers", tutorialUI);
        tutorial.ButtonText = B.Text("ButtonText", tutorialUI);
        tutorial.TutorialText = B.Text("TutorialText", tutorialUI);
        tutorial.HoldText = B.Text("HoldText", tutorialUI, "hold - ");
        tutorial.ButtonText.gameObject.SetActive(false);
        tutorial.HoldText.gameObject.SetActive(false);
        // GetFields lists public fields; each one whose type is exactly Sprite gets a new Sprite
        // named after the field, while arrays and derived sprite types are left unset.
        foreach (FieldInfo f in typeof(TutorialManager).GetFields())
            if (f.FieldType == typeof(Sprite)) f.SetValue(tutorial, new Sprite { name = f.Name });
    }
}
