/*
 * Two IFlightControlScheme implementations that BirdController calls in sequence: ProcessRawInput
 * before BirdMovement.SetRawInput, then ProcessInput on the Vector2 part. The VR scheme builds
 * steering from where the headset looks and how it is tilted. The autopilot scheme passes raw
 * input through and converts stick input from camera space into bird space, or levels the wings
 * when the stick is idle.
 */
using System;
using UnityEngine;

public class VRFlightControlScheme: IFlightControlScheme
{
  private BirdMovement _bird;

  public VRFlightControlScheme(BirdMovement bird)
  {
    _bird = bird;
  }

  public Vector3 ProcessRawInput(Vector3 input)
  {
    var aim = _bird._Camera.transform.forward;
    // Vertical aim is doubled before going into bird space, then negated and amplified by 10.5 to
    // give pitch.
    aim.y *= 2f;
    var localDir = _bird.transform.InverseTransformDirection(aim);
    localDir.y = (-localDir.y) * 10.5f;
    localDir.z = 0;
    var camZ = _bird._Camera.transform.localEulerAngles.z;
    // Wraps head roll into -180..180 and maps 30 degrees to 1. A 15-degree tilt gives 0.5, and
    // stick x adds on before clamping.
    camZ = ((camZ + 180f) % 360f - 180f) / 30f;
    camZ += input.x;
    localDir.x = -Mathf.Clamp(camZ, -1f, 1f) * _bird.VrRollScale * 1;

    return localDir;
  }

  /// <summary>
  /// Always returns zero.
  /// </summary>
  public Vector2 ProcessInput(Vector2 input)
  {
    _bird._Camera.transform.forward.Normalize();
    return Vector2.zero;
  }
}

public class BasicAutopilotControlScheme : IFlightControlScheme
{
  public float roll;

  private BirdMovement _bird;
  private float _lastFlippedAt;

  public BasicAutopilotControlScheme(BirdMovement bird)
  {
    _bird = bird;
    // This scheme turns off camera roll when it is constructed.
    FollowCamera.CameraRoll = false;
  }

  public Vector3 ProcessRawInput(Vector3 input)
  {
    return input;
  }

  public Vector2 ProcessInput(Vector2 input)
  {
    input.y = -input.y;
    // With the stick nearly idle (magnitude under about 0.32), the returned x pushes the wings
    // level: the dot is zero when flat and grows with bank angle.
    if(input.sqrMagnitude < .1f) {
      var correctiveUp = -Vector3.Cross(_bird.transform.forward, Vector3.up);
      return new Vector2(-Vector3.Dot(correctiveUp, _bird.transform.up), 0);
    }
    // Stick direction is taken in camera space, then expressed relative to the bird.
    var globalInput = _bird._Camera.transform.TransformDirection(input);
    var localInput = _bird.transform.InverseTransformDirection(globalInput);
    var toReturn = new Vector2(localInput.x, -localInput.y);
    // With the flipped y below zero and little sideways input, x is negated.
    if(input.y < 0 && Mathf.Abs(input.x) < 0.5f) {
      toReturn.x *= -1;
    }
    return toReturn;
  }
}
