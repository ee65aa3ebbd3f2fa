/*
 * Saves a numbered PNG screenshot to a fixed folder when P or the active InControl device's
 * Action2 is pressed, or from the context menu.
 */
using UnityEngine;

public class Screenshots : MonoBehaviour
{
    private int total = 0;
    private string path = "C:/Users/someuser/Desktop/";
    public bool autoCapture = false;
    
    private void Awake()
    {
    }

    private void Update()
    {
        if(Input.GetKeyDown(KeyCode.P) || InControl.InputManager.ActiveDevice.Action2.WasPressed){
            Capture();
        }
    }

    private System.Collections.IEnumerator Loop()
    {
        yield return new WaitForSeconds(10f);
        Capture();
        StartCoroutine(Loop());
    }

    [ContextMenu("Capture")]
    private void Capture()
    {
        // The counter is incremented first, so the first file is number 1.
        total++;
        ScreenCapture.CaptureScreenshot(path + "screesnhot" + total + ".png");
    }
}
