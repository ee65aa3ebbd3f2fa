/*
 * Drives the startup splash. It fades in the splash canvas and then the requires-online notice.
 * Once asset bundles are initialised, it starts a network connection check. When a GameLoader
 * exists, it either joins a room or goes straight to loading. The loading path spawns the player,
 * lowers this camera's depth, fades the splash out and merges the loaded content. Boolean flags
 * make each stage start only once across Update calls.
 */
using System.Collections;
using System.Collections.Generic;
using I2.Loc;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SplashScreen : MonoBehaviour
{
    public CanvasGroup canvasFade;
    bool fadeFinished = false;
    bool startedLoad = false;

    private float _switchWait = 0f;
    bool _checkedSwitchOnline = false;

    bool textfadeFinished = false;
    public CanvasGroup RequireOnline;
    public Text OnlineText;
    bool startedConnectionCheck = false;

    public Camera cam;

    public static System.Action OnAboutToLoad;

    private void Awake()
    {
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;

        // Fills FlattenPositions with 20 zero vectors and declares all 20 in use.
        Vector4[] empty = new Vector4[20];
        Shader.SetGlobalVectorArray("FlattenPositions", empty);
        Shader.SetGlobalInt("TotalFlattenPositions", 20);

        ConsoleInputListener.SetupMainListener();
        PunkPlayerPrefs.LoadPunkPlayerPrefs();

        OnlineText.text = LocalizationManager.GetTermTranslation("Menu_RequiresOnline");
    }

    private void Update()
    {
        if (!fadeFinished)
        {
            // At 0.5 per second, reaching 0.95 takes about 1.9 s, after which the alpha snaps to
            // 1.
            canvasFade.alpha += Time.deltaTime * .5f;
            canvasFade.alpha = Mathf.Clamp01(canvasFade.alpha);
        }
        if (!fadeFinished && canvasFade.alpha >= .95f)
        {
            canvasFade.alpha = 1f;
            fadeFinished = true;
        }

        if (fadeFinished && !textfadeFinished)
        {
            // The online notice fades four times as fast, taking about half a second.
            RequireOnline.alpha += Time.deltaTime * 2f;
            RequireOnline.alpha = Mathf.Clamp01(RequireOnline.alpha);
        }
        if (!textfadeFinished && RequireOnline.alpha >= .95f)
        {
            RequireOnline.alpha = 1f;
            textfadeFinished = true;
        }

        // Nothing below runs until asset bundles report ready, even after both fades finish.
        if (!BundleManager.Initialised)
            return;

        if (textfadeFinished && !startedConnectionCheck)
        {
            startedConnectionCheck = true;
            StartCoroutine(NetworkCheck());
        }

        if (!startedLoad && GameLoader.Instance != null)
        {
            startedLoad = true;
            // The branch is chosen from the network state on the first frame a GameLoader exists;
            // later state changes don't revisit it.
            if (SeamlessNetManager.ManagerState == SeamlessNetManager.NetState.Connected)
            {
                StartCoroutine(JoinRoom());
            }
            else
            {
                StartCoroutine(FadeOut());
            }
        }
    }

    IEnumerator FadeOut()
    {
        canvasFade.alpha = 1f;
        GameLoader.Instance.SetMaster();
        GameLoader.Instance.LoadAdditional();
        yield return new WaitForSecondsRealtime(2f);
        while (MainMenu.Instance == null)
            yield return null;
        SeamlessNetManager.Instance.SpawnNewPlayer(new Vector3(0f, -1000f, 0f), default(Quaternion));
        yield return null;
        BirdController.Instance.SetSpawnPoint();
        MainMenu.Instance._canvasGroup.alpha = 0f;

        cam.depth = -2f;

        // Fades over about one second of unscaled time, so a zero timescale doesn't stall it.
        while (canvasFade.alpha > 0f)
        {
            canvasFade.alpha -= Time.unscaledDeltaTime;
            yield return null;
        }

        OnAboutToLoad?.Invoke();

        GameLoader.Instance.Merge();
        MainMenu.Instance.StartFade(true);
    }

    IEnumerator NetworkCheck()
    {
        SeamlessNetManager.Instance.Connect();
        // Waits for either outcome, connected or offline, before loading Islands additively.
        while (SeamlessNetManager.ManagerState != SeamlessNetManager.NetState.Offline && SeamlessNetManager.ManagerState != SeamlessNetManager.NetState.Connected)
            yield return null;
        SceneManager.LoadSceneAsync("Islands", LoadSceneMode.Additive);
    }

    IEnumerator JoinRoom()
    {
        GameLoader.Instance.SetMaster();
        SeamlessNetManager.Instance.JoinARoom();
        while (SeamlessNetManager.ManagerState != SeamlessNetManager.NetState.Offline && SeamlessNetManager.ManagerState != SeamlessNetManager.NetState.InRoom)
            yield return null;
        StartCoroutine(FadeOut());
    }
}
