/*
 * Keeps a static reference to InControl's UnityInputDeviceManager, fetched in Start; the component
 * disables itself in Awake.
 */
using InControl;
using UnityEngine;



public class NintendoSwitchControllerManager : MonoBehaviour
{
	static NintendoSwitchControllerManager _instance;
	static UnityInputDeviceManager _deviceManager;


	void Awake()
	{
		enabled = false;
	}


	void Start()
	{
		_deviceManager = InputManager.GetDeviceManager<UnityInputDeviceManager>();
	}


	public static void ShowControllerSupport()
	{
	}

}
