/*
 * Asset holding default input settings: look and free-look sensitivity, gyro sensitivity,
 * inversion flags and the gyro toggle, created from the editor's asset menu.
 */
using UnityEngine;

/// <summary>
/// Scriptable object holding default values for inputs
/// </summary>

[CreateAssetMenu(fileName = "Input Values", menuName = "Create Input Values", order = 1)]
public class InputValues : ScriptableObject
{
    public float sensitivity = 1.0f;
    public float freeLookSensitivity = 1.0f;
    public bool invertInput;

    public float gyroSensitivity = 5f;

    public bool invertFreeLook;

    public bool invertGyroHoriz, invertGyroVert;

    public bool useGyro;
}
