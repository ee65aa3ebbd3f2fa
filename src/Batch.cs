using System;
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.Rendering;

/// <summary>
/// All instances of one mesh with one material, drawn with indirect instancing.
/// Each LOD of the mesh has its own copy of the instance transforms in the BigBatchCuller,
/// its own culling data and its own draw arguments in the shared args buffer;
/// the culling pass fills in how many instances of each LOD get drawn.
/// </summary>
public class Batch : IDisposable
{
    /// <summary>
    /// Instance ids are shorts, so a batch holds at most short.MaxValue instances.
    /// </summary>
    public const int MaxObjects = short.MaxValue;
    /// <summary>
    /// Five uints per indirect draw, in the order FillBigBatchCuller writes them: index count,
    /// instance count, index start, base vertex, start instance.
    /// </summary>
    private const int ArgsPerDraw = 5;

    [StructLayout(LayoutKind.Sequential)]
    public struct BufferTransform
    {
        public Vector3 Position;
        public Vector3 Right;
        public Vector3 Up;
        public Vector3 Forward;

        /// <summary>
        /// Stores the rotated, scaled axes. Four Vector3s make 48 bytes, the stride of
        /// BigBatchCuller.TransformBuffer.
        /// </summary>
        public BufferTransform(Vector3 position, Quaternion rotation, Vector3 scale)
        {
            Position = position;
            Right = rotation * new Vector3(scale.x, 0, 0);
            Up = rotation * new Vector3(0, scale.y, 0);
            Forward = rotation * new Vector3(0, 0, scale.z);
        }

        public BufferTransform(Transform transform) : this(transform.position, transform.rotation, transform.lossyScale)
        {
        }
    }

    private class Lod
    {
        public Mesh Mesh;
        public Material Material;
        public float MinCullSize;
        public float MaxCullSize;
        public int Start;
    }

    public static ComputeBuffer SharedArgsBuffer { get; private set; }
    public static int BatchCountIncludingLods { get; private set; }

    private static uint[] _sharedArgs;
    private static int _nextLodIndex;

    public readonly Mesh Mesh;
    public readonly Material Mat;

    public bool Enabled { get; set; }
    public bool ForceEnabled { get; set; }
    public bool Destroyed { get; private set; }
    public int DrawnCount { get; private set; }

    public bool IsFull
    {
        // Before placement the cap is MaxObjects. After placement it is the room reserved by
        // PrepareBatchTotals, because the LOD copies lie back to back in the culler.
        get { return DrawnCount >= (IsPlaced ? _reserved : MaxObjects); }
    }

    public BufferTransform[] Transforms = new BufferTransform[16];
    public Transform[] Parents = new Transform[16];
    public BatchableObject[] OldObjects = new BatchableObject[16];
    private BatchHandle[] _handles = new BatchHandle[16];

    private readonly Lod[] _lods;
    private readonly MaterialPropertyBlock _properties = new MaterialPropertyBlock();
    private Material _depthMaterial;

    // Set by PrepareBatchTotals: the index of the first LOD in the culler and the args buffer,
    // and how many instances each LOD copy has room for.
    private int _firstLodIndex = -1;
    private int _reserved;

    /// <summary>
    /// Range of instance ids written since the last upload. It is empty while _dirtyMax &lt;
    /// _dirtyMin.
    /// </summary>
    private int _dirtyMin = int.MaxValue;
    private int _dirtyMax = -1;
    private bool _cullingChanged;

    private bool IsPlaced
    {
        get { return _firstLodIndex >= 0; }
    }

    public Batch(Mesh mesh, Material material)
    {
        Mesh = mesh;
        Mat = material;
        _lods = CreateLods(mesh, material);
    }

    /// <summary>
    /// One LOD for the mesh alone, or one per item of its LOD group.
    /// Each LOD is drawn from its own cull size up to the next bigger one.
    /// </summary>
    private static Lod[] CreateLods(Mesh mesh, Material material)
    {
        var group = InstancedRenderer.GetLods(mesh);
        if (group == null)
        {
            return new[] { new Lod { Mesh = mesh, Material = material, MinCullSize = InstancedRenderer.MinimumSizeOnScreen, MaxCullSize = float.MaxValue } };
        }

        var lods = new Lod[group.Items.Length];
        for (int i = 0; i < lods.Length; i++)
        {
            var item = group.Items[i];
            var maxSize = float.MaxValue;
            foreach (var other in group.Items)
            {
                // A LOD's upper cull size is the next larger CullAtSize in the group. Sizes 0.1,
                // 0.3 and 0.6 give the ranges 0.1–0.3, 0.3–0.6 and 0.6 upward.
                if (other.CullAtSize > item.CullAtSize && other.CullAtSize < maxSize)
                {
                    maxSize = other.CullAtSize;
                }
            }

            lods[i] = new Lod { Mesh = item.Mesh, Material = material, MinCullSize = item.CullAtSize, MaxCullSize = maxSize };
        }

        return lods;
    }

    public static void SetupSharedBatch(int totalLods)
    {
        if (SharedArgsBuffer != null)
        {
            DelayedDisposer.DisposeOf(SharedArgsBuffer);
        }

        BatchCountIncludingLods = totalLods;
        // LOD indices start again from zero, so every batch must go through PrepareBatchTotals
        // again after this.
        _nextLodIndex = 0;

        //the ClearArgs kernel clears 16 at a time
        _sharedArgs = new uint[RoundUp16(totalLods * ArgsPerDraw)];
        SharedArgsBuffer = new ComputeBuffer(_sharedArgs.Length, sizeof(uint), ComputeBufferType.IndirectArguments);
    }

    public int GetLodCount()
    {
        return _lods.Length;
    }

    /// <summary>
    /// Takes the next LOD indices and reserves room for each LOD's copy of the instances from start on.
    /// Returns where the next batch starts.
    /// </summary>
    public int PrepareBatchTotals(int start)
    {
        _firstLodIndex = _nextLodIndex;
        _nextLodIndex += _lods.Length;
        // Room per LOD is rounded to 16 so the culler's padded slots stay inside this batch. With
        // 20 instances, two LODs and start 100, the copies take 100–131 and 132–163, and 164 is
        // returned.
        _reserved = RoundUp16(DrawnCount);

        foreach (var lod in _lods)
        {
            lod.Start = start;
            start += _reserved;
        }

        return start;
    }

    public void FillBigBatchCuller()
    {
        for (int i = 0; i < _lods.Length; i++)
        {
            var lod = _lods[i];
            // LOD i uses slot _firstLodIndex + i, both in the args buffer and in the culler's
            // culling info.
            var args = (_firstLodIndex + i) * ArgsPerDraw;
            _sharedArgs[args] = lod.Mesh.GetIndexCount(0);
            _sharedArgs[args + 1] = 0; //instance count, counted by the culling pass
            _sharedArgs[args + 2] = lod.Mesh.GetIndexStart(0);
            _sharedArgs[args + 3] = lod.Mesh.GetBaseVertex(0);
            // Start instance points the draw at this LOD's region of the culled buffer.
            _sharedArgs[args + 4] = (uint)lod.Start;
        }

        var first = _firstLodIndex * ArgsPerDraw;
        // Only this batch's args are uploaded. Other batches' slots keep their data.
        SharedArgsBuffer.SetData(_sharedArgs, first, first, _lods.Length * ArgsPerDraw);

        for (int id = 0; id < DrawnCount; id++)
        {
            WriteInstance(id);
        }

        //CopyAllBuffers uploads all of it
        UpdateCullingData();
        // Dirty state is dropped because CopyAllBuffers uploads everything anyway.
        _cullingChanged = false;
        _dirtyMin = int.MaxValue;
        _dirtyMax = -1;
    }

    public void Activate()
    {
        if (Destroyed)
        {
            return;
        }

        if (_depthMaterial == null)
        {
            _depthMaterial = new Material(InstancedRenderer.ProceduralDepthShader);

            //the smaller LODs are shaded with the cheap version of the material, if there is one
            var cheapMaterial = InstancedRenderer.GetCheapMaterial(Mat);
            foreach (var lod in _lods)
            {
                // Only LODs with a finite upper cull size get the cheap material. The largest LOD,
                // and a batch with a single LOD, keep Mat.
                if (cheapMaterial != null && lod.MaxCullSize < float.MaxValue)
                {
                    lod.Material = cheapMaterial;
                }
            }
        }

        Enabled = true;
    }

    public BatchHandle Add(BatchableObject batchableObject, Transform parent)
    {
        if (parent == null)
        {
            return AddInstance(batchableObject, null, new BufferTransform(batchableObject.Position, batchableObject.Rotation, batchableObject.Scale));
        }

        var pos = parent.TransformPoint(batchableObject.Position);
        var rot = parent.rotation * batchableObject.Rotation;
        // Only the parent's x scale is applied, so parent scale is treated as uniform.
        var scale = parent.lossyScale.x * batchableObject.Scale;

        return AddInstance(batchableObject, parent, new BufferTransform(pos, rot, scale));
    }

    public BatchHandle CloneFor(short id)
    {
        if (Destroyed || id >= DrawnCount)
        {
            return null;
        }

        // The clone copies the source slot's transform, parent and object. It is null when the
        // batch is full or destroyed.
        return AddInstance(OldObjects[id], Parents[id], Transforms[id]);
    }

    private BatchHandle AddInstance(BatchableObject batchableObject, Transform parent, BufferTransform bufferTransform)
    {
        if (Destroyed || IsFull)
        {
            return null;
        }

        if (DrawnCount == Transforms.Length)
        {
            // Arrays double from 16 and are capped at MaxObjects. The step after 16384 gives
            // 32767.
            var size = Math.Min(Transforms.Length * 2, MaxObjects);
            Array.Resize(ref Transforms, size);
            Array.Resize(ref Parents, size);
            Array.Resize(ref OldObjects, size);
            Array.Resize(ref _handles, size);
        }

        // The cast to short cannot overflow, since IsFull stops DrawnCount at MaxObjects.
        var handle = new BatchHandle { Batch = this, Id = (short)DrawnCount };
        Transforms[handle.Id] = bufferTransform;
        Parents[handle.Id] = parent;
        OldObjects[handle.Id] = batchableObject;
        _handles[handle.Id] = handle;
        DrawnCount++;

        // Before placement, instances stay in the arrays until FillBigBatchCuller writes all of
        // them.
        if (IsPlaced)
        {
            WriteInstance(handle.Id);
            UpdateCullingData();
        }

        return handle;
    }

    public void SetTransform(short id, BufferTransform bufferTransform)
    {
        if (Transforms == null || id >= DrawnCount)
        {
            return;
        }

        Transforms[id] = bufferTransform;

        if (IsPlaced)
        {
            WriteInstance(id);
        }
    }

    /// <summary>
    /// Removes the handle's instance: the last instance moves into its place,
    /// and the freed slot gets an empty transform so it draws nothing.
    /// When the last instance is gone the batch is destroyed and removed.
    /// </summary>
    public void Destroy(BatchHandle handle)
    {
        // The handle must still own its slot. A handle that was already destroyed, or whose slot
        // was reused, is ignored.
        if (Destroyed || handle.Id >= DrawnCount || _handles[handle.Id] != handle)
        {
            return;
        }

        var id = handle.Id;
        var last = DrawnCount - 1;

        if (id != last)
        {
            Transforms[id] = Transforms[last];
            Parents[id] = Parents[last];
            OldObjects[id] = OldObjects[last];
            _handles[id] = _handles[last];
            // The moved handle takes the new id, so whoever holds it keeps pointing at its
            // instance.
            _handles[id].Id = id;
        }

        Transforms[last] = new BufferTransform();
        Parents[last] = null;
        OldObjects[last] = new BatchableObject();
        _handles[last] = null;
        DrawnCount--;

        if (IsPlaced)
        {
            // Rewrites both the moved instance and the emptied slot. When id == last, the same
            // slot is written twice.
            WriteInstance(id);
            WriteInstance(last);
            UpdateCullingData();
        }

        if (DrawnCount > 0)
        {
            return;
        }

        if (IsPlaced && BigBatchCuller.Instance != null)
        {
            //nothing will prepare this batch for drawing again
            BigBatchCuller.Instance.CopyAllBuffers();
        }

        if (Enabled && InstancedRenderer.Exists)
        {
            InstancedRenderer.BatchDeactivated();
        }

        Dispose();

        if (InstancedRenderer.Exists)
        {
            InstancedRenderer.RemoveBatch(this);
        }
    }

    /// <summary>
    /// Uploads what changed since the last frame.
    /// </summary>
    public void PrepareForDraw()
    {
        if (!IsPlaced || BigBatchCuller.Instance == null)
        {
            return;
        }

        // A culling change uploads everything, transforms included. Otherwise only the dirty range
        // is uploaded once per LOD copy: dirty ids 3–7 upload 5 transforms at lod.Start + 3.
        if (_cullingChanged)
        {
            BigBatchCuller.Instance.CopyAllBuffers();
        }
        else if (_dirtyMax >= _dirtyMin)
        {
            foreach (var lod in _lods)
            {
                BigBatchCuller.Instance.CopyTransforms(lod.Start + _dirtyMin, _dirtyMax - _dirtyMin + 1);
            }
        }

        _cullingChanged = false;
        _dirtyMin = int.MaxValue;
        _dirtyMax = -1;
    }

    public void DrawMain(CommandBuffer commandBuffer)
    {
        Draw(commandBuffer, false);
    }

    public void DrawDepth(CommandBuffer commandBuffer)
    {
        Draw(commandBuffer, true);
    }

    private void Draw(CommandBuffer commandBuffer, bool depthOnly)
    {
        if (!IsPlaced || Destroyed || _depthMaterial == null)
        {
            return;
        }

        _properties.SetBuffer("_TransformBuffer", BigBatchCuller.Instance.CulledBuffer);

        for (int i = 0; i < _lods.Length; i++)
        {
            var lod = _lods[i];
            // Offset in bytes. LOD slot 2 starts at 2 * 5 * 4 = 40.
            var argsOffset = (_firstLodIndex + i) * ArgsPerDraw * sizeof(uint);
            commandBuffer.DrawMeshInstancedIndirect(lod.Mesh, 0, depthOnly ? _depthMaterial : lod.Material, 0, SharedArgsBuffer, argsOffset, _properties);
        }
    }

    public void Dispose()
    {
        Destroyed = true;
        Enabled = false;
        if (_depthMaterial != null)
        {
            UnityEngine.Object.Destroy(_depthMaterial);
        }
        foreach (var lod in _lods)
        {
            if (lod.Material != Mat)
            {
                UnityEngine.Object.Destroy(lod.Material);
            }
        }
        // Arrays are null after Dispose. SetTransform and BatchHandle.UpdatePosition check for
        // this.
        Transforms = null;
        Parents = null;
        OldObjects = null;
        _handles = null;
    }

    /// <summary>
    /// Copies an instance's transform into each LOD's copy in the culler, to be uploaded in PrepareForDraw.
    /// </summary>
    private void WriteInstance(int id)
    {
        foreach (var lod in _lods)
        {
            BigBatchCuller.Instance.SetTransform(lod.Start + id, Transforms[id]);
        }

        _dirtyMin = Math.Min(_dirtyMin, id);
        _dirtyMax = Math.Max(_dirtyMax, id);
    }

    private void UpdateCullingData()
    {
        for (int i = 0; i < _lods.Length; i++)
        {
            var lod = _lods[i];
            BigBatchCuller.Instance.SetCullingData(_firstLodIndex + i, (uint)lod.Start, DrawnCount, lod.Mesh.bounds, lod.MinCullSize, lod.MaxCullSize);
        }

        _cullingChanged = true;
    }

    private static int RoundUp16(int count)
    {
        // 0 stays 0, 16 stays 16, 20 becomes 32.
        return ((count + 15) / 16) * 16;
    }
}
