using UnityEngine;

/// <summary>
/// One object to draw in a batch: its mesh and material, and where it is.
/// Position, Rotation and Scale are world values, or local to the parent it was registered with.
/// </summary>
public struct BatchableObject
{
    public Material Material;
    public Mesh Mesh;
    public Vector3 Position;
    public Quaternion Rotation;
    /// <summary>
    /// With a parent, only the parent's x scale multiplies this.
    /// </summary>
    public Vector3 Scale;
}
