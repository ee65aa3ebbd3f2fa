/*
 * Runs the in-flight overlay: timed tutorial prompts, control reminders, the credits sequence and
 * the centre dot. Instance is the shared handle used by the main menu. Hide, EnableMenu and
 * FadeInDot are called when the menu opens or closes. One text sequence runs at a time. Every
 * starter stops the coroutine held in _displayTextCoroutine before replacing it, and the sequence
 * clears that field when it ends. Start reads its settings from GraphicsOptions, and in VR it
 * moves the canvas into world space in front of the camera.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;


public class PickupsUI : MonoBehaviour
{
    public Image FadeToColor;
    public static PickupsUI Instance { get; set; }
    IEnumerator _displayTextCoroutine;
    private CanvasGroup _canvasGroup;
    private Canvas _canvas;

    public static bool UsingController;
    public Image CenterDot;

    public GlobalValues settings;

    string[] _tutorialStrings = { "{0} - move", "{0} - speed up", "{0} - slow down", "{0} - rotate camera", "{0} - show progress"};
    string[] _vrTutorialStrings = { "tilt your head to steer", "dive downwards\nto gain speed", "press any button\nto show progress" };

    string[] _kbControls = { "wasd / arrows / mouse", "shift", "space", "click and drag mouse", "q" };
    string[] _controllerControls = { "left stick", "right trigger", "left trigger", "right stick", "a" };

    string[] _creditStrings = { "credits",
                                "a lantern works game",
                                "art - alex rivers",
                                "programming - sam porter",
                                "user interface - jamie lane",
                                "music/audio - chris dale",
                                "thanks for playing",
                                "much love, lantern works " }; 

    public GameObject creditsHeartText;    //credits
    public Animator[] creditHeartAnimators;

    private bool _hasShownReminderOnce;
    /// <summary>
    /// The stored reminder count is read from PlayerPrefs in Awake. It is written back only when a
    /// reminder is actually shown.
    /// </summary>
    private int _controlReminders;

    private void Awake()
    {
        

        Instance = this;
        _canvasGroup = GetComponent<CanvasGroup>();
        
        _canvas = GetComponent<Canvas>();

        _controlReminders = PlayerPrefs.GetInt("ControlReminders");

        // The overlay starts hidden: alpha 0 and its canvas object inactive.
        Hide(true);
    }

    // Use this for initialization
    void Start ()
    {
        PositionUIForVR();

        
        settings = GraphicsOptions.Instance.globalValues;

    }

    public void Init( Camera cam )
    {
        _canvas.worldCamera = cam;
        _canvas.renderMode = RenderMode.ScreenSpaceOverlay;
        _canvas.planeDistance = 6;
    }

    void PositionUIForVR()
    {
        // Outside VR the canvas keeps its scene setup.
        if( !FollowCamera.InVr ) return;

        Canvas c = GetComponent<Canvas>();
        c.renderMode = RenderMode.WorldSpace;
        FollowCamera cam = FollowCamera.Instance;
        c.transform.SetParent( cam.transform );
        c.transform.localPosition = new Vector3( -21.2f, 0, 82.6f );

        CanvasScaler sc = c.GetComponent<CanvasScaler>();
        sc.dynamicPixelsPerUnit = 5;
        c.transform.localScale = Vector3.one * 0.38f;

        // The look target is the canvas position mirrored away from the camera, so the canvas's
        // forward axis points along the camera-to-canvas line. A world-space canvas is readable
        // when viewed from that side.
        transform.LookAt( (2 * transform.position) - cam.transform.position );

    }
    public void Hide( bool on )
    {
        // true hides the overlay: alpha 0 and the canvas object deactivated. false shows it again.
        _canvasGroup.alpha = on ? 0 : 1;
        _canvas.gameObject.SetActive( !on );
    }
    public void ShowTutorial()
    {
        if( _displayTextCoroutine != null ) StopCoroutine( _displayTextCoroutine );
        _displayTextCoroutine = DisplayTextArray(FollowCamera.InVr ? _vrTutorialStrings : _tutorialStrings);

        // The sequence is always built, but it only starts while the SeenTutorial key is absent.
        // Once DisplayTextArray has run to the end, the tutorial never shows again.
        if( !PlayerPrefs.HasKey( "SeenTutorial" ) ) StartCoroutine( _displayTextCoroutine );
    }

    public void ControlsReminder()
    {
        // Shown at most once per session, and not at all once the stored count exceeds 3. Example:
        // a stored value of 3 passes the check, rises to 4, shows the reminder and saves 4. In the
        // next session 4 > 3 blocks it, so it is shown in at most four sessions.
        if( _controlReminders > 3 ) _hasShownReminderOnce = true;
        _controlReminders++;
        if( _hasShownReminderOnce ) return;

        _hasShownReminderOnce = true;
        PlayerPrefs.SetInt( "ControlReminders", _controlReminders );
        string[] array = new string[2];
        string forward = "right trigger";
        string slowDown = "left trigger";
        // UsingController is a static flag read here. The controller names are kept unless it is
        // false, which switches to the keyboard keys.
        if( !UsingController ) //kb
        {
            forward = "shift";
            slowDown = "space";
        }
        array[0] = string.Format( "{0} - speed up", forward );
        array[1] = string.Format( "{0} - slow down", slowDown );
        if( _displayTextCoroutine != null ) StopCoroutine( _displayTextCoroutine );
        _displayTextCoroutine = DisplayTextArray( array );
        StartCoroutine( _displayTextCoroutine );
    }
    /// <summary>
    /// Each entry takes 8 seconds, so the five tutorial lines last 40 seconds. SeenTutorial is
    /// saved only if the loop reaches its end. A sequence stopped early by another starter leaves
    /// the key unset.
    /// </summary>
    IEnumerator DisplayTextArray( string[] array, bool credits = false)
    {
        string[] controlsArray = new string[5];
        int controlsIndex = 0;

        if(!credits)    //if it's the control screen you're looking at
        {

            if (UsingController)
                controlsArray = _controllerControls;
            else
                controlsArray = _kbControls;
        }

        for (int i = 0; i < array.Length; i++)
        {
            string str = array[i];  //strings for holder texts

            if (credits) //this will be the 'thank yous'
            {
                
                // On the last credits entry the heart text is activated and each heart animator is
                // restarted from time 0 of TextFadeSlow.
                if (i == array.Length - 1)  //if it's the last text being written
                {
                    creditsHeartText.SetActive(true);   //activate the little heart comment

                    foreach (Animator anim in creditHeartAnimators)
                    {
                        anim.Play("TextFadeSlow", -1, 0f);  //reload animation. it needs this to work properly since it's a pulse animation that continuously loops
                    }

                }
            }

            yield return new WaitForSeconds(8);

        }

        if(!credits)    //if it's the control screen you're looking at
            PlayerPrefs.SetInt("SeenTutorial", 1);
            
        _displayTextCoroutine = null;
    }

    public void ShowCredits()
    {

        
        if (_displayTextCoroutine != null) StopCoroutine(_displayTextCoroutine);
        _displayTextCoroutine = DisplayTextArray( _creditStrings, true );
        StartCoroutine(_displayTextCoroutine );
    }


    public void EnableMenu( bool on )
    {
        // on means the menu is opening, so the canvas is disabled and hidden. false re-enables it
        // and shows it.
        _canvas.enabled = !on;
        Hide( on );
    }

    public IEnumerator FadeInDot()
    {
        Color c = CenterDot.color;

        // With the centre dot turned off in settings, the dot is made fully transparent at once.
        if( !settings.centerDot )
        {
            c.a = 0;
            CenterDot.color = c;
            yield break;
        }

        // Alpha rises from its current value by Time.deltaTime per frame, taking about one second
        // from zero. Because this is scaled time, it does not advance while Time.timeScale is 0.
        while( CenterDot.color.a < 1 )
        {
            c.a += Time.deltaTime;
            CenterDot.color = c;
            yield return null;
        }
    }


}
