/*
 * Culls one mesh's instances on the GPU against the main camera. The constructor caches the mesh
 * bounds and the "CSMain" kernel's thread-group size. SetBaseBuffer and SetArgsBuffer must both
 * run before RunCull, because RunCull binds the source, culled and args buffers to the kernel.
 * RunCull then uploads camera and bounds parameters and dispatches over `drawCount` items into an
 * append buffer. Only the culled buffer belongs to this class; it is freed through
 * DelayedDisposer.
 */
using UnityEngine;
using UnityEngine.Rendering;

public class BatchCuller : System.IDisposable
{
    private readonly ComputeShader _cullShader;
    private Bounds _bounds;
    private ComputeBuffer _culledBuffer;
    private ComputeBuffer _sourceBuffer;

    private readonly int _frustumKernel;
    private Vector3Int _frustumGroupSize;
    
    private ComputeBuffer _argsBuffer;

    /// <summary>
    /// Static, so every BatchCuller shares the first `Camera.main` found by any constructor.
    /// </summary>
    private static Camera _camera;

    private float[] _floatArray;

    public BatchCuller(Mesh mesh)
    {
        _bounds = mesh.bounds;

        _cullShader = InstancedRenderer.CullingShader;
        _frustumKernel = _cullShader.FindKernel("CSMain");

        _cullShader.GetKernelThreadGroupSizes(_frustumKernel, out var x, out var y, out var z);
        _frustumGroupSize = new Vector3Int((int)x, (int)y, (int)x);

        if (_camera == null)
        {
            _camera = Camera.main;
        }
    }
    
    public void RunCull(uint drawCount)
    {
        // Resets the append counter so each cull refills the output from empty, rather than
        // appending after the previous frame's survivors.
        _culledBuffer.SetCounterValue(0);
        
        var view = _camera.worldToCameraMatrix;
        var projection = _camera.projectionMatrix;
        var viewProjection = projection * view;

        _cullShader.SetFloat("_ShadowCullingLength", 2);
        _cullShader.SetFloat("_cullPosition", Mathf.Sin(Time.time / 2f) * 2000);
        _cullShader.SetInt("_itemCount", (int)drawCount);
        _cullShader.SetVector("_CamPos", _camera.transform.position);
        _cullShader.SetVector("_LightDirection", Vector3.down);
        _cullShader.SetVector("_localBounds", _bounds.center);
        _cullShader.SetVector("_localExtents", _bounds.extents);

        _cullShader.SetBuffer(_frustumKernel, "inputBuffer", _sourceBuffer);
        _cullShader.SetBuffer(_frustumKernel, "outputBuffer", _culledBuffer);
        _cullShader.SetBuffer(_frustumKernel, "drawArgsBuffer", _argsBuffer);
        
        _floatArray = new float[16];

        // Unity's single-index matrix indexer is column-major, so the 16 floats are written in
        // column order.
        for (int i = 0; i < _floatArray.Length; i++)
        {
            _floatArray[i] = viewProjection[i];
        }
        _cullShader.SetFloats("_mvpMatrix", _floatArray);
        // Rounds the group count up so no item is skipped. For example, 1000 items with a group
        // width of 64 give 16 groups.
        _cullShader.Dispatch(_frustumKernel, Mathf.CeilToInt((float)drawCount / _frustumGroupSize.x), 1, 1);
    }

    public void Dispose()
    {
        if (_culledBuffer != null)
        {
            DelayedDisposer.DisposeOf(_culledBuffer);
        }
    }

    // This has to be set lazily, to allow the graphics-native instancedData buffer to set first
    public ComputeBuffer SetBaseBuffer(ComputeBuffer transformBuffer)
    {
        if (_culledBuffer != null)
        {
            DelayedDisposer.DisposeOf(_culledBuffer);
        }

        _sourceBuffer = transformBuffer;
        // The culled buffer is an Append buffer with the source's stride, so the kernel can append
        // whole transform records to it.
        _culledBuffer = new ComputeBuffer(transformBuffer.count *2, transformBuffer.stride, ComputeBufferType.Append);
        return _culledBuffer;
    }

    public void SetArgsBuffer(ComputeBuffer argsBuffer)
    {
        _argsBuffer = argsBuffer;
    }
}
