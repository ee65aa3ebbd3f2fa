/*
 * Gives one instance slot (`Id`) inside a Batch. The handle recomputes that slot's world transform
 * from its parent and stored local data, and forwards destroy and clone requests to the owning
 * batch.
 */
using UnityEngine;

public class BatchHandle
{
    public Batch Batch;
    public short Id;

    public void UpdatePosition(bool invalidateRotations)
    {
        if (Batch.Transforms == null)
        {
            return;
        }
        
        // An `Id` at or past the array length is logged with the mesh name and ignored instead of
        // throwing.
        if (Batch.Transforms.Length <= Id)
        {
            PunkLog.LogError(LogType.Rendering, "Out of bounds position set! {0}>={1} ({2})", Id, Batch.Transforms.Length, Batch.Mesh.name);
            return;
        }

        var parent = Batch.Parents[Id];
        var batchableObject = Batch.OldObjects[Id];

        var pos = parent.TransformPoint(batchableObject.Position);

        // When true, rotation and scale are rebuilt from the parent. Scale uses only the parent's
        // lossy X scale, so it is treated as uniform.
        if (invalidateRotations)
        {
            var rot = parent.rotation * batchableObject.Rotation;
            var scale = parent.lossyScale.x * batchableObject.Scale;

            var bufferTransform = new Batch.BufferTransform(pos, rot, scale);
            Batch.SetTransform(Id, bufferTransform);
        }
        else
        {
            // Otherwise only Position is replaced in the stored entry, and the existing rotation
            // and scale are written back unchanged.
            var transform = Batch.Transforms[Id];
            transform.Position = pos;
            Batch.SetTransform(Id, transform);
        }
    }

    public void Destroy()
    {
        Batch.Destroy(this);
    }

    public BatchHandle CloneFor()
    {
        return Batch.CloneFor(Id);
    }
}
