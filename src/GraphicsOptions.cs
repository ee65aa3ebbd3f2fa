/*
 * Runs the options menu with three arrays of settings, each entry tied to a UI button and a save
 * key. Awake builds the resolution list, loads saved values from PunkPlayerPrefs, applies quality
 * and vsync, then hides the menu. Array position gives each entry its meaning: lowIntOptions 0-4
 * are screen mode, quality, vsync, resolution and language. intOptions and binaryOptions are
 * copied by index into the shared InputValues and GlobalValues objects that FollowCamera reads.
 * Value and toggle changes apply at once, while quality and resolution wait for ConfirmQuality,
 * which also saves.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Audio;
using UnityEngine.EventSystems;

public class GraphicsOptions : MonoBehaviour {
	public static 	GraphicsOptions	Instance;

	public BinaryOption[] binaryOptions;
	public IntOptions[] intOptions;
	public LowIntOption[] lowIntOptions;

	/// <summary>
	/// Extra width/height pairs appended after Unity's reported resolutions, each given 60 Hz.
	/// </summary>
	public Vector2[] UltraWideResolutions;
	private bool _graphicsSetFirstTime = false;

	[Header("Sound")]
	public AudioMixerGroup soundFX;
	public AudioMixerGroup music;

	[Header("Shared Data")]
	public InputValues		controllerValues;
	public InputValues		keyboardValues;
	public GlobalValues		globalValues;

	[Header("Labels To Adjust For Localisation")]
	public Text VsyncLabel;
	public Text SoundsLabel;
	public Text MusicLabel;

	public static bool	Paused = false;

	/// <summary>
	/// lowIntOptions[3] stores an index into this list, so a saved value only means the same
	/// resolution if the list order is unchanged.
	/// </summary>
	private List<Resolution> _allowedResolutions = new List<Resolution>();

	// Use this for initialization
	void Awake () {
		Instance = this;

		//Grab the allowed resolutions by Unity
		foreach(Resolution reso in Screen.resolutions) {
			_allowedResolutions.Add(reso);
		}

		//Add ultra wide support here just in case
		foreach(Vector2 v in UltraWideResolutions) {
			Resolution newResolution;
			newResolution = new Resolution()
			{
				width = (int)v.x,
				height = (int)v.y,
				refreshRate = 60
			};

			_allowedResolutions.Add(newResolution);
		}

		// Capping the resolution and language options at their list sizes keeps their values
		// usable as list indices.
		lowIntOptions[3].max = _allowedResolutions.Count-1;

		//set language options
		lowIntOptions[4].max = I2.Loc.LocalizationManager.Sources[0].GetLanguages().Count - 1;

		// ConfirmQuality(false) applies quality and vsync and saves, but leaves the current screen
		// resolution as it is.
		LoadSave ();
		ConfirmQuality (false);

		//MainMenu call to make ui scale correctly
		if(MainMenu.Instance != null) {
			MainMenu.Instance.RefreshCanvasScale();
		}

		// The menu starts inactive, and ProccesKeys ignores presses until it is shown.
		gameObject.SetActive(false);
	}

	void LoadSave() {
		PunkPlayerPrefs.LoadPunkPlayerPrefs ();

		foreach (LowIntOption lowInt in lowIntOptions) {
			// Low options default to 0. UpdateLowInt with init set rebuilds the label and wraps
			// out-of-range saved values without stepping them, e.g. a saved resolution of 12 with
			// max 9 becomes 0.
			lowInt.value = PunkPlayerPrefs.GetInt (lowInt.saveID, 0);
			lowInt.output = lowInt.button.GetComponentInChildren<Text> ();
			UpdateLowInt (lowInt.button, false, true);
		}

		foreach (IntOptions intO in intOptions) {
			intO.value = PunkPlayerPrefs.GetInt (intO.saveID, intO.defaultValue);
			intO.output = intO.button.GetComponentInChildren<Text> ();
			intO.output.text = intO.value.ToString ();
		}

		foreach (BinaryOption binary in binaryOptions) {
			// Toggles are stored as ints, and any value above 0 reads as on.
			binary.on = (PunkPlayerPrefs.GetInt (binary.saveID, binary.defaultOn ? 1 : 0) > 0) ? true : false;
			binary.output = binary.button.GetComponentInChildren<Text> ();
			binary.output.text = binary.on ? I2.Loc.ScriptLocalization.Menu_Options_On : I2.Loc.ScriptLocalization.Menu_Options_Off;
		}

		UpdateLocalSettings ();
		// Runs last, so every label is rewritten in the saved language.
		UpdateLocalization ();
	}

	public void SaveData() {
		foreach (IntOptions intO in intOptions) {
			PunkPlayerPrefs.SetInt (intO.saveID, intO.value);
		}

		foreach (BinaryOption binary in binaryOptions) {
			
			PunkPlayerPrefs.SetInt (binary.saveID, binary.on ? 1 : 0);
		}

		foreach (LowIntOption lowInt in lowIntOptions) {
			PunkPlayerPrefs.SetInt (lowInt.saveID, lowInt.value);
		}

		PunkPlayerPrefs.Save ();
	}

	/// <summary>
	/// The quality index goes straight to QualitySettings, and the vsync option's value becomes
	/// vSyncCount; with set false ProcessScreen only picks the resolution.
	/// </summary>
	public void ConfirmQuality(bool set = true) {
		QualitySettings.SetQualityLevel (lowIntOptions[1].value);
		QualitySettings.vSyncCount = lowIntOptions [2].value;
		ProcessScreen(set);

		//MainMenu call to make ui scale correctly
		if(MainMenu.Instance != null) {
			MainMenu.Instance.RefreshCanvasScale();
		}

		SaveData ();
	}

	public void ProccesKeys(bool increment) {
		if(!gameObject.activeSelf) {
			return;
		}

		// The step is deferred one frame through ProcessKeyPressDelayed.
		StartCoroutine(ProcessKeyPressDelayed(increment));
	}

	IEnumerator ProcessKeyPressDelayed(bool increment) {
		// The selection is sampled before and after one frame; if it changed, the press was UI
		// navigation and no option is stepped.
		GameObject currentSelectedButton = EventSystem.current.currentSelectedGameObject;
		yield return null;

		//check if that press was on change
		if(currentSelectedButton != EventSystem.current.currentSelectedGameObject) {
			yield break;
		}

		bool found =  false;

		MainMenu.Instance.PlaySound();
		//detect which low int option we have
		foreach (LowIntOption lowInt in lowIntOptions) {
			if (currentSelectedButton == lowInt.button.gameObject) {
				UpdateLowInt (lowInt.button, increment);
				found = true;
				break;
			}
		}

		foreach (IntOptions intO in intOptions) {
			if (currentSelectedButton == intO.button.gameObject) {
				UpdateInt (intO.button, increment);
				found = true;
				break;
			}
		}

		foreach (BinaryOption binary in binaryOptions) {
			if (currentSelectedButton == binary.button.gameObject) {
				IncrementBinary (binary.button);
				found = true;
				break;
			}
		}

		//If we can't find the button, look to the left right buttons
		if(!found && currentSelectedButton != null) {
			Selectable selectedButton = currentSelectedButton.GetComponent<Button>();

			if(selectedButton != null) {
				if(increment) {
					if(selectedButton.FindSelectableOnRight() != null) selectedButton.FindSelectableOnRight().Select();
				} else {
					if(selectedButton.FindSelectableOnLeft() != null) selectedButton.FindSelectableOnLeft().Select();
				}
			}
		}
	}

	private Resolution ProcessScreen(bool set) {
		// Screen mode values 0-3 map to exclusive fullscreen, fullscreen window, maximized window
		// and windowed. The resolution is applied only when set is true, but it is always returned
		// for the label.
		Resolution newResolution = _allowedResolutions[lowIntOptions[3].value];

		FullScreenMode settingsMode = FullScreenMode.ExclusiveFullScreen;
		if(lowIntOptions[0].value == 1) {
			settingsMode = FullScreenMode.FullScreenWindow;
		} else if(lowIntOptions[0].value == 2) {
			settingsMode = FullScreenMode.MaximizedWindow;
		} else if(lowIntOptions[0].value == 3) {
			settingsMode = FullScreenMode.Windowed;
		}

		if(set) {
			Screen.SetResolution(newResolution.width, newResolution.height, settingsMode);
		}
		return newResolution;
	}

	IEnumerator FadeOutUIAndStartMainMenu() {
		// Waits 0.5 s, then re-enables and shows the PickupsUI menu and clears Paused; the dot
		// fade starts only when _graphicsSetFirstTime is true.
		if(_graphicsSetFirstTime) {
			StartCoroutine(PickupsUI.Instance.FadeInDot());
		}

		yield return new WaitForSeconds (0.5f);
		PickupsUI.Instance.EnableMenu (true);
		PickupsUI.Instance.Hide (false);
		Paused = false;
	}

	public void DecrementLowInt(Button button) {
		UpdateLowInt (button, false);
	}

	public void IncrementLowInt(Button button) {
		UpdateLowInt (button, true);
	}

	/// <summary>
	/// Steps an option by one and wraps at both ends, e.g. quality 3 + 1 becomes 0 and 0 - 1
	/// becomes max. The label is rebuilt from localized strings. Vsync is applied here at once,
	/// while screen mode, quality and resolution only change their text until ConfirmQuality.
	/// </summary>
	private void UpdateLowInt(Button button, bool increment, bool init = false) {
		foreach (LowIntOption lowInt in lowIntOptions) {
			if (lowInt.button == button) {
				if (!init) {
					lowInt.value += increment ? 1 : -1;
				}

				if (lowInt.value < 0) {
					lowInt.value = lowInt.max;
				} else if (lowInt.value > lowInt.max) {
					lowInt.value = 0;
				}

				//process actual value
				if (lowInt == lowIntOptions [0]) {
					string res = I2.Loc.ScriptLocalization.Menu_Graphics_Fullscreen;
					if (lowIntOptions [0].value == 1) {
						res = I2.Loc.ScriptLocalization.Menu_Graphics_WindowedFullscreen;

					} else if (lowIntOptions [0].value == 2) {
						res = I2.Loc.ScriptLocalization.Menu_Graphics_MaxWindowed;
					} else if (lowIntOptions [0].value == 3) {
						res = I2.Loc.ScriptLocalization.Menu_Graphics_Windowed;
					}

					lowIntOptions [0].output.text = res;
				} else if (lowInt == lowIntOptions [1]) {
					string res = I2.Loc.ScriptLocalization.Menu_Graphics_Quality_Low;
					if (lowIntOptions [1].value == 1) {
						res = I2.Loc.ScriptLocalization.Menu_Graphics_Quality_Medium;
					} else if (lowIntOptions [1].value == 2) {
						res = I2.Loc.ScriptLocalization.Menu_Graphics_Quality_High;
					} else if (lowIntOptions [1].value == 3) {
						res = I2.Loc.ScriptLocalization.Menu_Graphics_Quality_Ultra;
					}
					lowIntOptions [1].output.text = res;
				} else if (lowInt == lowIntOptions [2]) {
					if (lowIntOptions [2].value == 2) {
						lowIntOptions [2].output.text = I2.Loc.ScriptLocalization.Menu_Graphics_FramerateCap_Half;
					} else if (lowIntOptions [2].value == 1) {
						lowIntOptions [2].output.text = I2.Loc.ScriptLocalization.Menu_Graphics_FramerateCap_Full;
					} else
					{
						lowIntOptions [2].output.text = I2.Loc.ScriptLocalization.Menu_Graphics_FramerateCap_Unlocked;
					}
					QualitySettings.vSyncCount = lowIntOptions [2].value;
				} else if (lowInt == lowIntOptions [3]) {

					//Set Resolution
					var res = ProcessScreen(false);
					
					// The label shows width, height and refresh rate, e.g. "1920 x 1080 60hz".
					lowIntOptions [3].output.text = string.Format("{0} x {1} {2}hz", res.width, res.height, res.refreshRate);
				} else if(lowInt == lowIntOptions[4])
                {
                   UpdateLocalization();
                }

                break;
			}
		}
	}

	public void DecrementInt(Button button) {
		UpdateInt (button, false);
	}

	public void IncrementInt(Button button) {
		UpdateInt (button, true);
	}

	/// <summary>
	/// Moves the value by 5 and clamps it, e.g. 98 + 5 gives 100 with max 100, then reapplies every
	/// shared setting.
	/// </summary>
	public void UpdateInt(Button button, bool increment) {
		foreach(IntOptions intO in intOptions) {
			if(intO.button == button) {
				//Process Output
				intO.value += increment ? 5 : -5;
				intO.value = Mathf.Clamp(intO.value , intO.min, intO.max);

				//Process Actual Value
				intO.output.text = intO.value.ToString();

				break;
			}
		}

		UpdateLocalSettings ();
	}

	/// <summary>
	/// Flips one toggle, relabels it and reapplies every shared setting.
	/// </summary>
	public void IncrementBinary(Button button) {
		foreach(BinaryOption binary in binaryOptions) {
			if(binary.button == button) {
				//do the increment
				binary.on = !binary.on;

				//change output
				binary.output.text = binary.on ? I2.Loc.ScriptLocalization.Menu_Options_On : I2.Loc.ScriptLocalization.Menu_Options_Off;

				break;
			}
		}

		UpdateLocalSettings ();
	}

	void UpdateLocalSettings() {
		// Percent values become 0..1 fractions, so intOptions and binaryOptions each need at least
		// 8 entries in this order. Master volume drives AudioListener.volume linearly, while music
		// and SFX go through LinearToDecibel into the named mixer parameters.
		controllerValues.sensitivity = intOptions [0].value / 100f;
		keyboardValues.sensitivity = intOptions [1].value / 100f;
		controllerValues.freeLookSensitivity = intOptions [2].value / 100f;
		keyboardValues.freeLookSensitivity = intOptions [3].value / 100f;
		controllerValues.gyroSensitivity = intOptions [7].value / 100f;

		globalValues.masterVolume = intOptions [4].value / 100f;
		globalValues.musicVolume = intOptions[5].value / 100f;
		globalValues.SFXVolume = intOptions[6].value / 100f;
		AudioListener.volume = globalValues.masterVolume;

		music.audioMixer.SetFloat("MusicVolume", LinearToDecibel(globalValues.musicVolume));
		music.audioMixer.SetFloat("SFXVolume", LinearToDecibel(globalValues.SFXVolume));

		globalValues.centerDot = binaryOptions [0].on;
		keyboardValues.invertInput = binaryOptions [1].on;
		controllerValues.invertInput = binaryOptions [2].on;
		controllerValues.invertFreeLook = binaryOptions [3].on;
		keyboardValues.invertFreeLook = binaryOptions [4].on;
		globalValues.toggleFreeLookAutoSnap = binaryOptions [5].on;
		controllerValues.useGyro = binaryOptions [6].on;
		controllerValues.invertGyroHoriz = binaryOptions [7].on;
		controllerValues.invertGyroVert = binaryOptions[7].on;

		if(PickupsUI.Instance != null) {
			StartCoroutine(PickupsUI.Instance.FadeInDot());
		}
	}

	void UpdateLocalization() {

		//here is where handling select changes occur throough unity
		I2.Loc.LocalizationManager.CurrentLanguage = I2.Loc.LocalizationManager.Sources[0].GetLanguages()[lowIntOptions[4].value];


		#region Refresh Framerate Cap Text
		// ScriptLocalization strings resolve in the current language, so each label set before the
		// switch is rewritten here.
		if (lowIntOptions[2].value == 2)
					lowIntOptions[2].output.text = I2.Loc.ScriptLocalization.Menu_Graphics_FramerateCap_Half;
				else if (lowIntOptions[2].value == 1)
					lowIntOptions[2].output.text = I2.Loc.ScriptLocalization.Menu_Graphics_FramerateCap_Full;
				else
					lowIntOptions[2].output.text = I2.Loc.ScriptLocalization.Menu_Graphics_FramerateCap_Unlocked;
		#endregion
		#region Refresh Quality Text
		string qualityText = I2.Loc.ScriptLocalization.Menu_Graphics_Quality_Low;
				if (lowIntOptions[1].value == 1)
					qualityText = I2.Loc.ScriptLocalization.Menu_Graphics_Quality_Medium;
				else if (lowIntOptions[1].value == 2)
					qualityText = I2.Loc.ScriptLocalization.Menu_Graphics_Quality_High;
				else if (lowIntOptions[1].value == 3)
					qualityText = I2.Loc.ScriptLocalization.Menu_Graphics_Quality_Ultra;
		lowIntOptions[1].output.text = qualityText;

		#endregion
		#region Refresh ScreenMode Text
		string screenModeText = I2.Loc.ScriptLocalization.Menu_Graphics_Fullscreen;
				if (lowIntOptions [0].value == 1) {
					screenModeText = I2.Loc.ScriptLocalization.Menu_Graphics_WindowedFullscreen;

				} else if (lowIntOptions [0].value == 2) {
					screenModeText = I2.Loc.ScriptLocalization.Menu_Graphics_MaxWindowed;
				} else if (lowIntOptions [0].value == 3) {
					screenModeText = I2.Loc.ScriptLocalization.Menu_Graphics_Windowed;
				}
		lowIntOptions[0].output.text = screenModeText;

		#endregion

		//Refreshes on / off ui for binary options
		foreach (BinaryOption binary in binaryOptions) {
			binary.output.text = binary.on ? I2.Loc.ScriptLocalization.Menu_Options_On : I2.Loc.ScriptLocalization.Menu_Options_Off;
		}

		// MainMenu.Instance must exist whenever this runs.
		if(MainMenu.Instance._startedGame) {
			MainMenu.Instance.resumeText.text = I2.Loc.ScriptLocalization.Menu_Main_Resume;
		}

		if(TutorialManager.Instance != null) {
			TutorialManager.Instance.RefreshLocalisation();
		}


		//if we are in russian
		if (I2.Loc.LocalizationManager.CurrentLanguage.Contains("Russian")) {
			SoundsLabel.alignment = TextAnchor.MiddleRight;
			SoundsLabel.horizontalOverflow = HorizontalWrapMode.Overflow;

			MusicLabel.alignment = TextAnchor.MiddleRight;
			MusicLabel.horizontalOverflow = HorizontalWrapMode.Overflow;

			VsyncLabel.alignment = TextAnchor.MiddleRight;
			VsyncLabel.horizontalOverflow = HorizontalWrapMode.Overflow;
		} else {
			SoundsLabel.alignment = TextAnchor.MiddleLeft;
			SoundsLabel.horizontalOverflow = HorizontalWrapMode.Wrap;

			MusicLabel.alignment = TextAnchor.MiddleLeft;
			MusicLabel.horizontalOverflow = HorizontalWrapMode.Wrap;

			VsyncLabel.alignment = TextAnchor.MiddleLeft;
			VsyncLabel.horizontalOverflow = HorizontalWrapMode.Wrap;
		}
	}

	public enum AudioGroup { music, master, all, sfx};

	//control volume, received from https://community.gamedev.tv/t/setting-volume-in-a-options-menu/6071
	//http://answers.unity.com/answers/1219033/view.html
	public static float LinearToDecibel(float linear)
	{
		// Converts a 0..1 gain to mixer decibels: 0.5 gives about -6 dB and 1 gives 0. Values
		// above 1 clamp to 0, and zero or less gives -80.
		float dB;

		if (linear > 0) {
			dB = 20.0f * Mathf.Log10(linear);
			return Mathf.Clamp(dB, -80.0f, 0.0f);
		}
		else {
			return -80.0f;
		}
	}

	[System.Serializable]
	public class BinaryOption {
		public string saveID;
		public bool defaultOn;
		public bool on;
		[HideInInspector]
		public Text output;
		public Button button;
	}

	[System.Serializable]
	public class IntOptions {
		public string saveID;
		public int defaultValue = 50;
		public int min;
		public int max = 100;

		public int value;
		[HideInInspector]
		public Text output;
		public Button button;
	}

	[System.Serializable]
	public class LowIntOption {
		public string saveID;
		public int max = 3;
		public int value;
		[HideInInspector]
		public Text output;
		public Button button;
	}
}
