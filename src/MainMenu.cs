#if UNITY_EDITOR
using UnityEditor;
#endif

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using InControl;
using System.Collections;


public class MainMenu : MonoBehaviour {
	public static MainMenu Instance;
	public bool Paused = true;
	public CanvasGroup _canvasGroup;

	public GameObject TitleImage;
	public GameObject TitleGroup;
	public CanvasScaler CanvasScaleRef;

	[Header("UI Effects")]
	public GameObject BlackFadeBG;
	public Color MainMenuTextColor;
	public Color PauseMenuTextColor;

	[Header("Options")]
	public GameObject OptionsGroup;
	public GameObject[] OptionsChildren;
	public GameObject OptionsButtons;
	public MenuController Controller;
	
	public UnityEngine.UI.Button TutorialButton;

	[Header("State")]
	public bool fading, isTitle,  _startedGame;

	public Text PressStartLabel;

	private bool _initialLoad = true;
	public FollowCamera BirdCamera;
	public Text resumeText;
	public Text CopyrightLabel;

	public bool CanTogglePause => Controller.current == MenuController._state.title;

	[Header("Audio")] 
	public AudioMixer Mixer;
	public AudioMixerSnapshot gameplaySnap, pausedSnap;
	public SFXContainer ClickSound;

	[Header("Day Night")]

	public Color TextColor;

	public Text[] _TextToTint;
	public Image[] _ImagesToTint;

	
	public UnityEngine.UI.Button[] Buttons;
	

	#region Online Features

	[Header("Online Features")]
		public UnityEngine.UI.Button GoOnlineButton;
		public UnityEngine.UI.Button OnlineFailBack;
		public GameObject OnlineUISelector;
		public CanvasGroup OnlineFade;
		public Text OnlinePrompt;
		public Text DotAnimationText;

	#endregion

	#region Menus


	[Header("Menus")]

		public GameObject CommunityContainer;
		public GameObject CreditsContainer;



	#endregion

	[Header("Patch Merch Reference")]

		public GameObject MerchImages;
		public GameObject DiscordIcon;

	void Awake()
	{
		Instance = this;

		ClickSound.Generate(gameObject);
		
		this.BlackFadeBG.SetActive(false);

		TextColor = MainMenuTextColor;
		UpdateTextColor();

		CommunityContainer.SetActive(false);
		CreditsContainer.SetActive(false);
	}

	void Start()
	{
		// Connect to Server
		if( SeamlessNetManager.ManagerState == SeamlessNetManager.NetState.Offline && SeamlessNetManager.Instance != null )
			SeamlessNetManager.Instance.ConnectAndSpawn();

		if( SeamlessNetManager.Instance != null )
		{
			GoOnlineButton.onClick.AddListener( SeamlessNetManager.Instance.GoOnline );
		}

		// temporary disable the tutorial button for now
		TutorialButton.gameObject.SetActive(false);
	}

	public void StartFade( bool on ) { StartCoroutine( FadeUI( on ) ); }

	IEnumerator FadeUI( bool on, float time = 1 )
	{
		Cursor.lockState = on ? CursorLockMode.None : CursorLockMode.Locked;
		Cursor.visible = on;
		
		Paused = on;
		if( Paused && !_initialLoad ) Time.timeScale = 0;
		if( on && !_initialLoad ) this.BlackFadeBG.SetActive( true );
		
		_initialLoad = false;
		Controller.TitleNav.ResetCurrntIndex();
		
		if( !isTitle ) ToggleMenuStates( MenuController._state.title );
		if( BirdFlyThroughThingsEffect.Instance != null ) BirdFlyThroughThingsEffect.Instance.Pause();
		if( BirdMovement.Instance != null ) 
		{
			BirdMovement.Instance.Rigidbody.isKinematic = on;
			BirdMovement.Instance._Animator.enabled = !Paused;
			if (Paused)
			{
				BirdController.Instance.SetVibration(0.0f, 0.0f);
			}
		}
		PickupsUI.Instance.EnableMenu( on );
		_canvasGroup.alpha = on ? 0 : 1;

		if( !on ) foreach( Button b in Buttons ) b.enabled = on;
		
		if( !on )
		{
			// transitioning to gameplay
			while( _canvasGroup.alpha > 0.001f )
			{
				fading = true;
				_canvasGroup.alpha -= Time.unscaledDeltaTime / time;
				yield return null;
			}
			_canvasGroup.gameObject.SetActive( on );
		}
		else
		{
			// transitioning to main menu
			_canvasGroup.gameObject.SetActive( on );
			while( _canvasGroup.alpha < 0.9999f )
			{
				fading = true;
				_canvasGroup.alpha += Time.unscaledDeltaTime / time;
				yield return null;
			}
			foreach( Button b in Buttons ) b.enabled = on;
		}

		_mainMenuReady = on;

		if( !on )
		{
			BlackFadeBG.SetActive( false );
		}

		fading = false;
		GraphicsOptions.Paused = on;
		if(  !on && _startedGame ) TitleImage.SetActive( false );
		if( !Paused ) Time.timeScale = 1;
	}

	public void OpenOptions( bool open )
	{
		if( !open ) StartCoroutine( PickupsUI.Instance.FadeInDot() );

		if( open )
		{
			TextColor = PauseMenuTextColor;
			UpdateTextColor();
		}

		BlackFadeBG.SetActive( open );
		
		TutorialButton.gameObject.SetActive(false);
		StartCoroutine( FadeUI( open, 0.25f ) );
	}

	public void ShowTutorial()
	{
		OpenOptions(false);
		if(TutorialManager.Instance)
			TutorialManager.Instance.ShowTutorialFromMenu();
	}

	public void StartGame()
	{
		
		if (fading) return; 
		
		if( !_startedGame ) StartCoroutine( StartGameCo() );
		else OpenOptions(false);
		
	}

	IEnumerator StartGameCo()
	{
		LeanTween.moveLocal( FollowCamera.Instance.gameObject, FollowCamera.Instance.followOffset, 1.5f);
		OpenOptions(false);
		yield return new WaitForSeconds(1.5f);
		FollowCamera.Instance.InitFollowCamera();
		BirdController.Instance.ControlsActive = true;
		BirdController.Instance.ActivateBird(true);
		CopyrightLabel.gameObject.SetActive(false);
		resumeText.text = I2.Loc.ScriptLocalization.Menu_Main_Resume;
		TitleImage.SetActive(false);
		_startedGame = true;
		SteamManager.DoAchievement();

		// start tutorials on behind the scenes
		if(TutorialManager.Instance)
			TutorialManager.Instance.TutorialOnGameStart();
	}

	public void ExitGame()
	{
		Application.Quit();
	}

	public void ToggleOptions( bool back )
	{
		if( !back ) ToggleMenuStates( MenuController._state.options );
		else ToggleMenuStates( MenuController._state.title );
	}

	public void ToggleBackOptions()
	{
		foreach( GameObject child in OptionsChildren ) child.SetActive( false );
		OptionsButtons.SetActive( true );

		GraphicsOptions.Instance.SaveData();

		Controller.SwitchState( MenuController._state.options );
	}

	public void ToggleMenuStates( MenuController._state state )
	{
		isTitle = !isTitle;

		TitleGroup.SetActive( isTitle );
		OptionsGroup.SetActive( !isTitle );

		foreach( GameObject child in OptionsChildren ) child.SetActive( false );
		OptionsButtons.SetActive( true );
		
		Controller.SwitchState( state );
	}

	void Update()
	{
		GoOnlineButton.gameObject.SetActive( SeamlessNetManager.ManagerState == SeamlessNetManager.NetState.Offline );
		TutorialButton.gameObject.SetActive(_startedGame);
	}

	public void UpdateTextColor()
	{
		foreach( Text text in _TextToTint ) text.color = TextColor;
		foreach( Image image in _ImagesToTint ) image.color = TextColor;
	}

	[ContextMenu( "Cache Children" )]
	public void CacheAllGraphics()
	{
		_TextToTint = transform.GetComponentsInChildren<Text>();
		_ImagesToTint = transform.GetComponentsInChildren<Image>();
	}

	public void PlaySound( ) => ClickSound.Play();

	Coroutine _onlineFadeCo;

	private bool _mainMenuReady = true;

	public void ShowOnlineFade( bool show )
	{
		if( _onlineFadeCo != null ) StopCoroutine( _onlineFadeCo );
		if( show )
		{
			Controller.SwitchState( MenuController._state.online );
			OnlineFade.gameObject.SetActive( true );
		}
		_onlineFadeCo = StartCoroutine( OnlineFadeCo( show ) );
	}
	IEnumerator OnlineFadeCo( bool show )
	{
		OptionsGroup.SetActive( !show );
		float t = 0;
		while( t < 1 )
		{
			OnlineFade.alpha = show ? t : 1 - t;
			yield return null;
			t += Time.unscaledDeltaTime / 0.25f;
		}
		OnlineFade.alpha = show ? 1 : 0;
		if( !show ) OnlineFade.gameObject.SetActive( false );
	}

	public void SetOnlineStatus( string text ) =>
		OnlinePrompt.text = text;
	public void ShowOnlineBack( bool show )
	{
		OnlineFade.blocksRaycasts = show;
		OnlineFade.interactable = show;
		OnlineFailBack.gameObject.SetActive( show );
		OnlineUISelector.SetActive( show );
	}
	public void CloseOnlinePrompt()
	{
		if( !OnlineFailBack.gameObject.activeSelf ) return;
		ShowOnlineBack( false );
		ShowOnlineFade( false );

	}
	public void SetOnilneDotAnim( int dotCount = 0 )
	{
		string dots = string.Empty;
		for( int i = 0; i < dotCount; i++ ) dots += ".";
		DotAnimationText.text = dots;
	}
	public void OpenMerch() => Application.OpenURL( "http://store.lanternworks.example" );
	public void OpenDiscord() => Application.OpenURL( "http://discord.gg/lanternworks" );
	
	public void OpenCommunity()
	{
		if (isTitle)
		{
			TitleGroup.SetActive(false);
			Controller.SwitchState(MenuController._state.community);
		}
		else
		{
			Controller.SwitchState( MenuController._state.community );
			OptionsGroup.SetActive( false );
		}

		CommunityContainer.SetActive(true);
	}

	public void CloseCommunity()
	{
		if (isTitle)
        {
			Controller.SwitchState(MenuController._state.title);
			TitleGroup.SetActive(true);
		}
		else
        {
			Controller.SwitchState( MenuController._state.options );
			OptionsGroup.SetActive( true );
		}
		
		CommunityContainer.SetActive(false);
	}

	public void OpenCredits()
	{
		if (isTitle)
		{
			TitleGroup.SetActive(false);
			Controller.SwitchState(MenuController._state.credits);
		}
		
		CreditsContainer.SetActive(true);
	}

	public void CloseCredits()
	{
		if (isTitle)
        {
			Controller.SwitchState(MenuController._state.title);
			TitleGroup.SetActive(true);
		}
		
		CreditsContainer.SetActive(false);
	}

	public void RefreshCanvasScale()
	{
		CanvasScaleRef.matchWidthOrHeight = (float)Screen.width / Screen.height > 1.78f ? 1 : 0;
	}


}
