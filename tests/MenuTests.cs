// The start, the title menu, the options with their saved file, language, rebinding and the tutorial.
using I2.Loc;
using InControl;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Drives the menus by keys through Play and checks the selected object, the menu state and the
/// option texts. OpenGraphics walks from the title into the graphics options. Tests with a second
/// body check that options, tutorial progress and similar state written in the first body are read
/// again on the next start in the same folder. The last test calls the option methods directly to
/// check their wrapping, clamping and the decibel conversion.
/// </summary>
public class MenuTests {
    /// <summary>
    /// The first low-int option holds the screen mode as a value with a shown text.
    /// </summary>
    static GraphicsOptions.LowIntOption ScreenMode => GraphicsOptions.Instance.lowIntOptions[0];

    // From the title: options, then graphics; "screen mode" is selected.
    static void OpenGraphics() {
        // Presses S at each check, up to three times, until "options" is selected; Return opens
        // the options, a second Return the graphics.
        Play.Until(() => { Play.Run("press S"); return EventSystem.current.currentSelectedGameObject.name == "options"; }, 3);
        Play.Run("press Return", "press Return");
        Assert.Equal("screen mode", EventSystem.current.currentSelectedGameObject.name);
    }

    [Fact]
    public void StartLoadsTheScenesAndShowsTheTitleWithTheBirdAtASpawnPoint() => Fresh.Run(() => {
        Play.Start();
        // After start the splash scene is gone, the title menu is paused with "start" selected,
        // and the bird waits at the spawn point with controls off in a room.
        Assert.False(SceneManager.GetSceneByName("Splash").isLoaded);
        Assert.NotNull(GameLoader.Instance);
        Assert.NotNull(DayNightController.Instance);
        Assert.True(MainMenu.Instance.Paused);
        Assert.Equal(MenuController._state.title, MainMenu.Instance.Controller.current);
        Assert.Equal("start", EventSystem.current.currentSelectedGameObject.name);
        Assert.Equal(Object.FindObjectOfType<SpawnPoint>().transform.position, Play.Bird.transform.position);
        Assert.False(BirdController.Instance.ControlsActive);
        Assert.Equal(SeamlessNetManager.NetState.InRoom, SeamlessNetManager.ManagerState);
    });

    [Fact]
    public void StartButtonHandsTheBirdToThePlayerAndStartsTheTutorial() => Fresh.Run(() => {
        Play.Start();
        Play.Fly();
        Assert.False(MainMenu.Instance.Paused);
        Assert.True(BirdController.Instance.ControlsActive);
        Assert.False(Play.Bird.Rigidbody.isKinematic);
        // Taking off frees the bird from kinematic motion and detaches the camera from any parent.
        Assert.Null(FollowCamera.Instance.transform.parent);
        Assert.Equal("Steer", TutorialManager.Instance.TutorialText.text);
    });

    [Fact]
    public void PauseMenuOptionsAreSavedAndLoadedAgain() => Fresh.Run(() => {
        Play.Start();
        Play.Fly();
        // Escape in flight pauses the game and stops time; D on screen mode steps it to Borderless
        // Window, value 1, and two Escapes return to the title.
        Play.Run("press Escape", "frames 30");
        Assert.True(MainMenu.Instance.Paused);
        Assert.Equal(0f, Time.timeScale);
        OpenGraphics();
        Play.Run("press D");
        Assert.Equal("Borderless Window", ScreenMode.output.text);
        Play.Run("press Escape", "press Escape");
        Assert.Equal(MenuController._state.title, MainMenu.Instance.Controller.current);
    }, () => {
        Play.Start();
        // The next start reads back value 1 and its text.
        Assert.Equal(1, ScreenMode.value);
        Assert.Equal("Borderless Window", ScreenMode.output.text);
    });

    [Fact]
    public void CommunityFromTheOptionsGoesBackThereAndOddMenuInputThrowsNothing() => Fresh.Run(() => {
        Play.Start();
        // A navigation component on an empty object must not make menu input fail.
        new GameObject("Empty").AddComponent<SelectableControllerNavigation>();
        Play.Until(() => { Play.Run("press S"); return EventSystem.current.currentSelectedGameObject.name == "options"; }, 3);
        Play.Run("press Return");
        MainMenu.Instance.OpenCommunity();
        Assert.False(MainMenu.Instance.TitleGroup.activeSelf);
        // Escape from the community screen returns to the options it was opened from, not to the
        // title.
        Play.Run("press Escape");
        Assert.Equal(MenuController._state.options, MainMenu.Instance.Controller.current);
        Assert.True(MainMenu.Instance.OptionsGroup.activeSelf);
        Assert.False(MainMenu.Instance.TitleGroup.activeSelf);
        Play.Run("press Return");
        // With nothing selected, D and A must not throw or log ProcessKeyPressDelayed.
        EventSystem.current.SetSelectedGameObject(null);
        Play.Run("press D", "press A");
        Assert.DoesNotContain("Exception: System.ArgumentOutOfRange", Play.Log.ToString());
        Assert.DoesNotContain("ProcessKeyPressDelayed", Play.Log.ToString());
    });

    [Fact]
    public void LanguageOptionTurnsTheTextsIntoRussianAndBack() => Fresh.Run(() => {
        Play.Start();
        // The language is saved on the first start, defaulting to English.
        Assert.True(PunkPlayerPrefs.HasKey("Language"));
        Assert.Equal("English", LocalizationManager.CurrentLanguage);
        Play.Fly();
        Play.Run("press Escape", "frames 30");
        OpenGraphics();
        // Four presses of S move from screen mode to the language option; D switches to Russian
        // and retranslates both the option text and the tutorial text, and a second D gives
        // English again.
        Play.Run("press S", "press S", "press S", "press S", "press D");
        Assert.Equal("Russian", LocalizationManager.CurrentLanguage);
        Assert.Equal("Полный экран", ScreenMode.output.text);
        Assert.Equal("Управление полётом", TutorialManager.Instance.TutorialText.text);
        Play.Run("press D");
        Assert.Equal("Fullscreen", ScreenMode.output.text);
        Assert.Equal("Steer", TutorialManager.Instance.TutorialText.text);
    });

    [Fact]
    public void ControlAndAnActionThenAKeyRebindsIt() => Fresh.Run(() => {
        Play.Start();
        Play.Fly();
        // Control with an action key enters rebinding for that action; the next key, Y, replaces T
        // in the tweet bindings.
        Play.Run("hold LeftControl", "press T", "release LeftControl", "press Y");
        PlayerAction tweet = BirdController.Instance.BirdControls.Tweet;
        Assert.Contains(tweet.Bindings, b => b is KeyBindingSource key && key.Control.Get(0) == Key.Y);
        Assert.DoesNotContain(tweet.Bindings, b => b is KeyBindingSource key && key.Control.Get(0) == Key.T);
    });

    [Fact]
    public void TutorialStagesAdvanceOnTheirActionsAndCompletionIsSaved() => Fresh.Run(() => {
        Play.Start();
        Play.Fly();
        TutorialManager tutorial = TutorialManager.Instance;
        // Each key advances one tutorial stage in this order; each press waits until the tutorial
        // canvas is fully shown, and after the last stage the tutorial may hide instead of
        // changing text.
        foreach (string key in new[] { "W", "Mouse0", "Mouse1", "LeftShift", "Space", "T", "Q", "F" }) {
            Play.Until(() => tutorial.Canvas.alpha >= 1f);
            string before = tutorial.TutorialText.text;
            Play.Run("hold " + key, "frames 5", "release " + key);
            Play.Until(() => tutorial.TutorialText.text != before || !tutorial.gameObject.activeSelf);
            Assert.True(tutorial.TutorialText.text != before || !tutorial.gameObject.activeSelf, key);
        }
        Assert.Contains("TutorialComplete", Play.Log.ToString());
    }, () => {
        Play.Start();
        Play.Fly();
        // The next start skips the tutorial and logs that it was seen.
        Assert.Contains("Already seen tutorial", Play.Log.ToString());
    });

    [Fact]
    public void OptionValuesWrapClampAndTurnIntoDecibels() => Fresh.Run(() => {
        Play.Start();
        GraphicsOptions options = GraphicsOptions.Instance;
        // Decrementing screen mode from 0 wraps to 3, Windowed, and incrementing from 3 wraps to
        // 0.
        options.DecrementLowInt(ScreenMode.button);
        Assert.Equal(3, ScreenMode.value);
        Assert.Equal("Windowed", ScreenMode.output.text);
        options.IncrementLowInt(ScreenMode.button);
        Assert.Equal(0, ScreenMode.value);
        GraphicsOptions.IntOptions master = options.intOptions[4];
        // One increment of the master volume gives 100, and 25 decrements bring it to 0 and hold
        // it there.
        options.IncrementInt(master.button);
        Assert.Equal(100, master.value);
        for (int i = 0; i < 25; i++) options.DecrementInt(master.button);
        Assert.Equal(0, master.value);
        Assert.Equal("0", master.output.text);
        // Silence is floored at -80 dB, 0.1 gives 20 × log10(0.1) = -20 dB, and a value above 1
        // gives 0 dB.
        Assert.Equal(-80f, GraphicsOptions.LinearToDecibel(0f));
        Assert.Equal(-20f, GraphicsOptions.LinearToDecibel(0.1f), 3);
        Assert.Equal(0f, GraphicsOptions.LinearToDecibel(2f));
    });
}
