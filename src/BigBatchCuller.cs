/*
 * Culls all batches together in one GPU pass. The constructor allocates CPU arrays and matching
 * compute buffers for per-batch culling info, a per-object batch index, transforms and culled
 * output, and binds them once to the "CSBatched" and "CSBatchedShadows" kernels. Callers fill the
 * arrays through SetCullingData and SetTransform, then upload them with CopyAllBuffers or
 * CopyTransforms. RunCull refreshes the camera matrices and dispatches either the camera or the
 * shadow kernel. The dispatch runs immediately or is recorded into a CommandBuffer, and the
 * recorded form also runs a "ClearArgs" kernel on the shared args buffer first.
 */
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.Rendering;

public class BigBatchCuller : System.IDisposable
{
    /// <summary>
    /// Points to the most recently constructed culler.
    /// </summary>
    public static BigBatchCuller Instance;

    /// <summary>
    /// Sequential layout keeps the fields in GPU buffer order. Size 36 is 4 bytes of uint, two
    /// 12-byte Vector3 values and two 4-byte floats.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    private struct CullingInfo
    {
        public uint StartIndex;
        public Vector3 LocalBounds;
        public Vector3 LocalExtents;
        public float MinCullSize;
        public float MaxCullSize;
        public static int Size => 36;
    }

    private readonly ComputeShader _cullShader;
    private readonly int _frustumKernel;
    private readonly int _shadowKernel;
    private readonly int _clearArgsKernel;
    private readonly uint _frustumGroupSize;

    private static Camera _camera;

    private float[] _floatArray;

    private readonly ComputeBuffer _cullingbuffer;
    private readonly CullingInfo[] _cullingInfo;
    private readonly ComputeBuffer _infoIndexBuffer;
    /// <summary>
    /// Maps each object slot to the index of the batch it belongs to, or to -1 for padding slots.
    /// </summary>
    private readonly int[] _infoIndexArray;

    public Batch.BufferTransform[] Transforms;
    public ComputeBuffer TransformBuffer;
    public ComputeBuffer CulledBuffer { get; private set; }

    public BigBatchCuller(int batchCount, int objectCount)
    {
        Instance = this;

        _cullingInfo = new CullingInfo[batchCount];
        _cullingbuffer = new ComputeBuffer(batchCount, CullingInfo.Size);
        _infoIndexArray = new int[objectCount];
        _infoIndexBuffer = new ComputeBuffer(objectCount, sizeof(int));

        Transforms = new Batch.BufferTransform[objectCount];
        TransformBuffer = new ComputeBuffer(objectCount, 48);
        CulledBuffer = new ComputeBuffer(objectCount, TransformBuffer.stride);

        _cullShader = InstancedRenderer.CullingShader;
        _frustumKernel = _cullShader.FindKernel("CSBatched");
        _shadowKernel = _cullShader.FindKernel("CSBatchedShadows");
        _clearArgsKernel = _cullShader.FindKernel("ClearArgs");

        SetupCullKernel(out _frustumGroupSize, _frustumKernel);
        SetupCullKernel(out var shadowGroupSize, _shadowKernel);
        // Both kernels are dispatched with the one stored group size, so a different shadow size
        // is only logged.
        if (shadowGroupSize != _frustumGroupSize)
        {
            Debug.LogError("Mismatched kernal sizes on CSBatched and CSBatchedShadows");
        }

        _cullShader.SetBuffer(_clearArgsKernel, "drawArgsBuffer", Batch.SharedArgsBuffer);

        if (_camera == null)
        {
            _camera = Camera.main;
        }
    }

    private void SetupCullKernel(out uint frustumGroupSize, int kernel)
    {
        // Only the X thread-group size is kept, because dispatches use a single dimension.
        _cullShader.GetKernelThreadGroupSizes(kernel, out frustumGroupSize, out _, out _);

        _cullShader.SetBuffer(kernel, "inputBatch", _infoIndexBuffer);
        _cullShader.SetBuffer(kernel, "inputBuffer", TransformBuffer);
        _cullShader.SetBuffer(kernel, "outputBuffer", CulledBuffer);
        _cullShader.SetBuffer(kernel, "_cullInfo", _cullingbuffer);

        _cullShader.SetBuffer(kernel, "drawArgsBuffer", Batch.SharedArgsBuffer);
    }

    public void SetCullingData(int index, uint startInstance, int count, Bounds meshBounds, float minCullSize, float maxCullSize)
    {
        _cullingInfo[index] = new CullingInfo()
        {
            StartIndex = startInstance,
            LocalBounds = meshBounds.center,
            LocalExtents = meshBounds.extents,
            MinCullSize = minCullSize,
            MaxCullSize = maxCullSize,
        };

        // For example, count 20 rounds to 32, so slots startInstance..startInstance+31 are
        // written. The caller must leave that whole range inside objectCount.
        int countRounded = ((count + 15) / 16) * 16; //16 thread count for batch culling, rounded up
        for (int i = 0; i < countRounded; i++)
        {
            _infoIndexArray[startInstance + i] = i < count ? index : -1; //We need to mask culling to only instances that are valid, otherwise things might be re-added to the scene
        }
    }

    public void RunCull(CommandBuffer commandBuffer = null, bool isShadowPass = false)
    {
        if (_camera == null)
        {
            _camera = Camera.main;
        }

        if (_camera == null)
        {
            return;
        }

        // Matrices and camera position are set directly on the shader here, even when a command
        // buffer is given.
        UpdateCameraPosition();

        _cullShader.SetFloat("_HiZTextureSize", HiZGeneration.HiZTextureSize);
        _cullShader.SetFloat("_MinSizeOnScreen", InstancedRenderer.MinimumSizeOnScreen);

        if (commandBuffer != null)
        {
            // With a command buffer, the value is recorded and applied when the buffer executes. A
            // value of -1 is used for the camera pass.
            commandBuffer.SetComputeFloatParam(_cullShader, "_CullDistance", isShadowPass ? QualitySettings.shadowDistance : -1);
        }
        else
        {
            _cullShader.SetFloat("_CullDistance", isShadowPass ? QualitySettings.shadowDistance : -1);
        }

        int kernel = isShadowPass ? _shadowKernel : _frustumKernel;

        if (HiZGeneration.HiZDepthTexture != null)
        {
            _cullShader.SetTexture(kernel, "_HiZMap", HiZGeneration.HiZDepthTexture);
        }

        if (commandBuffer != null)
        {
            // The clear kernel gets the args buffer count divided by 16, truncated, as its group
            // count. It is dispatched only on the command-buffer path.
            commandBuffer.DispatchCompute(_cullShader, _clearArgsKernel, Batch.SharedArgsBuffer.count / 16, 1, 1);
            // Groups cover every transform slot, rounded up, including padding slots.
            commandBuffer.DispatchCompute(_cullShader, kernel, Mathf.CeilToInt(Transforms.Length / (float)_frustumGroupSize), 1, 1);
        }
        else
        {
            _cullShader.Dispatch(kernel, Mathf.CeilToInt(Transforms.Length / (float)_frustumGroupSize), 1, 1);
        }
    }

    public void UpdateCameraPosition()
    {
        if (_camera == null)
        {
            _camera = Camera.main;
        }

        Matrix4x4 view = _camera.worldToCameraMatrix;
        Matrix4x4 projection = _camera.projectionMatrix;
        Matrix4x4 viewProjection = projection * view;

        _cullShader.SetVector("_CamPos", _camera.transform.position);
        
        // Before overwriting the array, uploads the matrix stored by the previous call as
        // `_hiZmvpMatrix`. On the first call there is nothing stored yet, so it is skipped.
        if (_floatArray == null)
        {
            _floatArray = new float[16];
        }
        else
        {
            _cullShader.SetFloats("_hiZmvpMatrix", _floatArray);
        }
        for (int i = 0; i < _floatArray.Length; i++)
        {
            _floatArray[i] = viewProjection[i];
        }

        _cullShader.SetFloats("_mvpMatrix", _floatArray);
        _cullShader.SetVector("_LightDirection", DayNightController.Instance.ShadowLightingDirection);
    }

    public void Dispose()
    {
        if (TransformBuffer != null)
        {
            DelayedDisposer.DisposeOf(TransformBuffer);
        }
        
        if (CulledBuffer != null)
        {
            DelayedDisposer.DisposeOf(CulledBuffer);
        }
        
        if (_cullingbuffer != null)
        {
            DelayedDisposer.DisposeOf(_cullingbuffer);
        }
        
        if (_infoIndexBuffer != null)
        {
            DelayedDisposer.DisposeOf(_infoIndexBuffer);
        }
    }

    public void SetTransform(int index, Batch.BufferTransform bufferTransform)
    {
        // Changes only the CPU copy. Nothing reaches the GPU until CopyAllBuffers or
        // CopyTransforms runs.
        Transforms[index] = bufferTransform;
    }

    public void CopyAllBuffers()
    {
        TransformBuffer.SetData(Transforms);
        _cullingbuffer.SetData(_cullingInfo);
        _infoIndexBuffer.SetData(_infoIndexArray);
    }

    public void CopyTransforms(int start, int count)
    {
        // Uses the same start index for the array and the buffer, so slot indices match on both
        // sides.
        TransformBuffer.SetData(Transforms, start, start, count);
    }
}
