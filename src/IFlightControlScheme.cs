/*
 * Contract mapping 2D input and raw 3D input to processed vectors.
 */
using UnityEngine;

public interface IFlightControlScheme
{
    Vector2 ProcessInput(Vector2 input);
    Vector3 ProcessRawInput(Vector3 input);
}
