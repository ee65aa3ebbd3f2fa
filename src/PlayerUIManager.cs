/*
 * Drives the flight HUD: speed and altitude labels, the bases-captured count, the boost and health
 * meters, and a flashing notification line. InitialiseUICoroutine plays a boot sequence and sets
 * Initialised at its end. Until then, speed, altitude and boost updates are ignored. All
 * notifications share one coroutine handle, so a new message restarts the flash and hide timing.
 * TakeDamage lowers health and resets it, moving the bird, when it runs out.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class PlayerUIManager : MonoBehaviour
{
    public static PlayerUIManager Instance { get; set; }

    public Text speedLabel;
    public Text altitudeLabel;
    public Text basesLabel;
    public Image boostMeter;
    public Image healthMeter;
    public Text notificationLabel;

    public float StartHealth = 1;
    private float _health = 1;
    public GameObject healthModule;
    public GameObject horizonModule;
    public GameObject mainModule;
    public GameObject boostModule;

    public bool Initialised;

    public IEnumerator initialiseCoroutine;

    private void Awake()
    {
        Instance = this;
        // A count of 0 only writes "0/10" and shows no notification.
        SetBasesCaptured(0);
        notificationLabel.gameObject.SetActive(false);
        _health = StartHealth;
    }

    /// <summary>
    /// Timing from empty meters: 1 s wait, 0.5 s flicker, 0.05 s, 0.5 s flicker, 0.1 s, then both
    /// meters fill at 0.5 per second for 2 s. That is about 4.15 s before Initialised is set.
    /// </summary>
    IEnumerator InitialiseUICoroutine()
    {
        ShowNotification("Initialising");
        speedLabel.text = string.Empty;
        altitudeLabel.text = string.Empty;
        yield return new WaitForSeconds(1);

        yield return StartCoroutine( FlickerObject( mainModule ) );
        yield return new WaitForSeconds(0.05f);
        yield return StartCoroutine( FlickerObject( horizonModule ) );

        yield return new WaitForSeconds(0.1f);

        healthModule.SetActive(true);
        boostModule.SetActive(true);

        // The loop ends on the health meter alone. The boost meter rises at the same rate
        // alongside it.
        while( healthMeter.fillAmount < 1 )
        {
            healthMeter.fillAmount += Time.deltaTime / 2f;
            boostMeter.fillAmount += Time.deltaTime / 2f;
            yield return null;
        }

        ShowNotification("Systems ready");
        Initialised = true;
    }
    IEnumerator FlickerObject(GameObject go)
    {
        // Five on/off cycles of 0.05 s each take 0.5 s. The object is left active at the end.
        for(int i = 0; i < 5; i++)
        {
            go.SetActive(true);
            yield return new WaitForSeconds(0.05f);
            go.gameObject.SetActive(false);
            yield return new WaitForSeconds(0.05f);
        }
        go.SetActive(true);
    }

    public void SetSpeedAndAltitude( int speed, int altitude )
    {
        if( !Initialised ) return;
        speedLabel.text = speed.ToString();
        altitudeLabel.text = altitude.ToString();
    }

    public void SetBoostMeter( float percentage )
    {
        if( Initialised ) boostMeter.fillAmount = percentage;
    }

    public void SetBasesCaptured(int captured)
    {
        // The total of 10 is fixed, so 3 captured shows "3/10".
        basesLabel.text = captured + "/" + 10;
        if (captured != 0)
        {
            ShowNotification("Base captured");
        }
    }

    Coroutine _notificationCo;

    public void ShowNotification(string text)
    {
        notificationLabel.text = text;
        // Stopping the running flash first keeps an older coroutine from hiding the new text
        // early.
        if (_notificationCo != null) StopCoroutine(_notificationCo);
        _notificationCo = StartCoroutine(BaseCapturedNotificationCoroutine());
    }

    IEnumerator BaseCapturedNotificationCoroutine()
    {
        // Five quick flashes over 0.5 s, then the label stays visible for 2 s and is hidden, 2.5 s
        // in total.
        for (int i = 0; i < 5; i++)
        {
            notificationLabel.gameObject.SetActive(true);
            yield return new WaitForSeconds(0.05f);
            notificationLabel.gameObject.SetActive(false);
            yield return new WaitForSeconds(0.05f);
        }
        notificationLabel.gameObject.SetActive(true);
        yield return new WaitForSeconds(2);
        notificationLabel.gameObject.SetActive(false);
    }

    public void TakeDamage(float val)
    {
        
        _health -= val;
        // Example with StartHealth 1: hits of 0.6 leave 0.4 and then -0.2. At zero or below,
        // health returns to 1 and the BirdController is moved to (0, 237, 0), so the meter shows
        // full again.
        if(_health <= 0)
        {
            _health = StartHealth;
            FindObjectOfType<BirdController>().transform.position = new Vector3(0, 237, 0);
            Debug.Log("Resetting");
        }

        healthMeter.fillAmount = _health;
    }
}
