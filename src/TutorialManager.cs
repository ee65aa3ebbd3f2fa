/*
 * Walks a first-time player through control prompts, one per TutorialStage, each shown until the
 * matching input is detected. ShowTutorial starts ShowTutorialStageCo for the current stage. The
 * coroutine sets the icon or key text, fades the panel in, waits for input, fades out, advances
 * _stage and calls ShowTutorial again. At Count, TutorialComplete stores SeenTutorial and hides
 * the object. Controller sprites are used when any InControl device is connected; otherwise the
 * prompts show keyboard binding names and mouse icons.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Serialization;
using I2.Loc;
using Photon.Pun;
using System.Linq;
using Photon.Realtime;
using InControl;

public class TutorialManager : MonoBehaviour {
    public static TutorialManager Instance;
    /// <summary>
    /// Declaration order is the tutorial order, and _stage++ relies on consecutive values. Count
    /// marks completion rather than a real stage.
    /// </summary>
    private enum TutorialStage {
        Movement,
        Camera,
        CameraReset,
        SpeedUp,
        SlowDown,
        Tweet,
        Roll,
        Flip,
        ResetGyro,
        Count
    }

    private TutorialStage _stage;

    [Header("UI Elements")]
    public CanvasGroup Canvas;
    public Image ButtonSprite;
    public GameObject BumpersIcons;
    public Text TutorialText;
    public Text ButtonText;
    public Text HoldText;

    private const float AnimTime = 0.5f;
    
    /// <summary>
    /// Read once in Awake; ResetSeenTutorial clears only this field, not the stored key.
    /// </summary>
    private bool _seenTutorial;

    [Header("SwitchControlIcons")]
    public Sprite LeftStick;
    public Sprite RightStick;
    public Sprite RightStickClick;
    public Sprite FaceA;
    public Sprite FaceB;
    public Sprite FaceX;
    public Sprite FaceY;
    public Sprite RTrigger;
    public Sprite LTrigger;

    [Header("PS4 Control Icons")]
    public Sprite PS4FaceA;
    public Sprite PS4FaceB;
    public Sprite PS4FaceX;
    public Sprite PS4FaceY;
    public Sprite PS4RTrigger;
    public Sprite PS4LTrigger;
    public GameObject PS4Bumpers;

    [Header("PC Control Icons")]
    public Sprite MouseLeftClick;
    public Sprite MouseRightClick;
    public Sprite XboxRTrigger;
    public Sprite XboxLTrigger;
    
    private Coroutine _tutorialCo;

    private void Awake() {
        Instance = this;
        Canvas.alpha = 0;
        
        _seenTutorial = PunkPlayerPrefs.HasKey("SeenTutorial");  
    }

    public void ResetSeenTutorial() {
        _seenTutorial = false;
        // Restarts from the first stage, so a menu replay runs the whole sequence.
        _stage = TutorialStage.Movement;
    }
    
    public void TutorialOnGameStart() {
        if (_seenTutorial == false)  {
            ShowTutorial();
        } else {
            Debug.Log("Already seen tutorial");
        }
    }

    public void ShowTutorialFromMenu() {
        // Stopping the running stage stops two coroutines from advancing _stage at the same time.
        if (_tutorialCo != null) {
            StopCoroutine(_tutorialCo);
        }
        
        gameObject.SetActive(true);
        ResetSeenTutorial();
        ShowTutorial();
    }

    public void ShowTutorial() {
        // TutorialComplete deactivates this object, and StartCoroutine needs an active GameObject.
        if (gameObject.activeSelf == false) gameObject.SetActive(true);
        
        if (_stage < TutorialStage.Count) {
            _tutorialCo = StartCoroutine(ShowTutorialStageCo());   
        } else {
            TutorialComplete();
        }
    }

    public void RefreshLocalisation() {
        // The key is built from the enum name, for example "Menu_Tutorial_SpeedUp".
        TutorialText.text =
            LocalizationManager.GetTranslation("Menu_Tutorial_" + _stage);
    }

    private IEnumerator ShowTutorialStageCo() {
        
        SetButtonSprite();
        
        TutorialText.text =
            LocalizationManager.GetTranslation("Menu_Tutorial_" + _stage);

        Canvas.alpha = 0;
        
        yield return new WaitForSeconds(0.25f);
        
        // Alpha rises by deltaTime/0.5 each frame, so the fade-in takes about half a second.
        while (Canvas.alpha < 1f) {
            Canvas.alpha += Time.deltaTime / AnimTime;
            yield return null;
        }

        // The input for the current stage is checked once per frame.
        while (!TutorialButtonPressed()) {
            yield return null;
        }
        
        yield return new WaitForSeconds(0.25f);
        
        while (Canvas.alpha > 0f) {
            Canvas.alpha -= Time.deltaTime / AnimTime;
            yield return null;
        }

        // Snaps alpha to exactly 0 after the fade loop, which can stop just short of it.
        Canvas.alpha = 0;
        
        yield return new WaitForSeconds(0.75f);
        
        _stage++;
        
        // Cleared before ShowTutorial so that _tutorialCo only ever refers to a running coroutine.
        _tutorialCo = null;

        // CameraReset is skipped when free-look auto-snap is enabled.
        if (_stage == TutorialStage.CameraReset)
            if (GraphicsOptions.Instance.globalValues.toggleFreeLookAutoSnap)
                _stage++;

        // ResetGyro is always skipped, so after Flip the stage becomes Count and the tutorial
        // completes.
        if (_stage == TutorialStage.ResetGyro) _stage++;

        // Starts a new coroutine for the next stage rather than looping inside this one.
        ShowTutorial();
    }

    private void SetButtonSprite() {
        ButtonText.gameObject.SetActive(false);
        HoldText.gameObject.SetActive(false);
        
        // Any connected device selects controller prompts, even if the player is using the
        // keyboard.
        if (InputManager.Devices.Count > 0) {
            ButtonSprite.gameObject.SetActive(true);
            BumpersIcons.SetActive(false);
            PS4Bumpers.SetActive(false);

            // PlayStation is detected by a substring of the active device name; every other device
            // gets the non-PS4 sprites.
            var ps4 = InputManager.ActiveDevice.Name.Contains("PlayStation");

            switch (_stage) {
                case TutorialStage.Movement:
                    ButtonSprite.sprite = LeftStick;
                    break;
                case TutorialStage.Camera:
                    ButtonSprite.sprite = RightStick;
                    break;
                case TutorialStage.CameraReset:
                    ButtonSprite.sprite = RightStickClick;
                    break;
                case TutorialStage.SpeedUp:
                    ButtonSprite.sprite = ps4 ? PS4RTrigger : XboxRTrigger;
                    break;
                case TutorialStage.SlowDown:
                    ButtonSprite.sprite = ps4 ? PS4LTrigger : XboxLTrigger;
                    break;
                case TutorialStage.Tweet:
                    ButtonSprite.sprite = ps4 ? PS4FaceX : FaceX;
                    break;
                case TutorialStage.Roll:
                    // Roll shows a bumper icon group instead of the single sprite.
                    ButtonSprite.gameObject.SetActive(false);
                    BumpersIcons.SetActive(!ps4);
                    PS4Bumpers.SetActive(ps4);
                    break;
                case TutorialStage.Flip:
                    ButtonSprite.sprite = ps4 ? PS4FaceY : FaceY;
                    break;
                case TutorialStage.ResetGyro:
                    ButtonSprite.sprite = ps4 ? PS4FaceB : FaceB;
                    break;
                default:
                    // Count never reaches this point, because ShowTutorial completes instead of
                    // starting a stage at Count.
                    throw new ArgumentOutOfRangeException();
            }
        } else {
            // Keyboard mode shows bound key names followed by " - ", ahead of the localised text.
            ButtonText.gameObject.SetActive(true);
            ButtonSprite.gameObject.SetActive(false);
            BumpersIcons.SetActive(false);
            
            var bindings = BirdController.Instance.BirdControls;

            switch (_stage) {
                case TutorialStage.Movement:
                    ButtonText.text = $"{GetKeyBindingString(bindings.Up)} {GetKeyBindingString(bindings.Left)} {GetKeyBindingString(bindings.Down)} {GetKeyBindingString(bindings.Right)} - ";
                    break;
                case TutorialStage.Camera:
                    // The mouse camera stage uses the left-click icon with the "hold" label
                    // instead of key text.
                    ButtonSprite.gameObject.SetActive(true);
                    ButtonText.gameObject.SetActive(false);
                    HoldText.gameObject.SetActive(true);
                    ButtonSprite.sprite = MouseLeftClick;
                    break;
                case TutorialStage.CameraReset:
                    ButtonSprite.gameObject.SetActive(true);
                    ButtonText.gameObject.SetActive(false);
                    ButtonSprite.sprite = MouseRightClick;
                    break;
                case TutorialStage.SpeedUp:
                    ButtonText.text = $"{GetKeyBindingString(bindings.Accel)} - ";
                    break;
                case TutorialStage.SlowDown:
                    ButtonText.text = $"{GetKeyBindingString(bindings.Decel)} - ";
                    break;
                case TutorialStage.Tweet:
                    ButtonText.text = $"{GetKeyBindingString(bindings.Tweet)} - ";
                    break;
                case TutorialStage.Roll:
                    ButtonText.text = $"{GetKeyBindingString(bindings.LeftRoll)} / {GetKeyBindingString(bindings.RightRoll)} - ";
                    break;
                case TutorialStage.Flip:
                    ButtonText.text = $"{GetKeyBindingString(bindings.Flip)} - ";
                    break;
                case TutorialStage.ResetGyro:
                    ButtonText.text = $"{GetKeyBindingString(bindings.ResetGyro)} - ";
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }

    private string GetKeyBindingString(PlayerAction action) {
        // Returns the name of the first key in the first keyboard binding, looked up in
        // KeyInfo.KeyList by the key's enum value. Non-keyboard bindings are skipped, and an
        // action with no keyboard binding gives an empty string.
        foreach (var bind in action.Bindings) {
            if (bind is KeyBindingSource keyBind) {
                Key key = keyBind.Control.Get(0);

                KeyInfo info = KeyInfo.KeyList[(int)key];
                Debug.Log(info.Name);

                return info.Name;
            }
        }

        return string.Empty;
    }

    private bool TutorialButtonPressed() {
        switch (_stage) {
            case TutorialStage.Movement:
                // Movement and camera count as done once the input vector's magnitude passes 0.2.
                // The other stages need a fresh press of their action.
                return BirdController.Instance.BirdControls.MoveInput.Vector.magnitude > 0.2f;
            case TutorialStage.Camera:
                if (InputManager.Devices.Count > 0) {
                    return BirdController.Instance.BirdControls.LookInput.Vector.magnitude > 0.2f;
                } else {
                    // Without a controller, holding the left mouse button completes the camera
                    // stage.
                    return Input.GetMouseButton(0);
                }
            case TutorialStage.CameraReset:
                return BirdController.Instance.BirdControls.FreeReset.WasPressed;
            case TutorialStage.SpeedUp:
                return BirdController.Instance.BirdControls.Accel.WasPressed;
            case TutorialStage.SlowDown:
                return BirdController.Instance.BirdControls.Decel.WasPressed;
            case TutorialStage.Tweet:
                return BirdController.Instance.BirdControls.Tweet.WasPressed;
            case TutorialStage.Roll:
                return BirdController.Instance.BirdControls.LeftRoll.WasPressed || BirdController.Instance.BirdControls.RightRoll.WasPressed;
            case TutorialStage.Flip:
                return BirdController.Instance.BirdControls.Flip.WasPressed;
            case TutorialStage.ResetGyro:
                return BirdController.Instance.BirdControls.ResetGyro.WasPressed;
        }

        // Count falls through to true.
        return true;
    }

    private void TutorialComplete() {
        // Stores the flag, so TutorialOnGameStart skips the tutorial when SeenTutorial is found at
        // the next Awake.
        PunkPlayerPrefs.SetInt("SeenTutorial", 1);
        GraphicsOptions.Instance.SaveData();
        gameObject.SetActive(false);
        Debug.Log("TutorialComplete");
    }
}
