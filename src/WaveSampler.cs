/*
 * Samples water wave heights on the GPU at points around observed transforms and answers height
 * queries from the latest readback. Start finds the kernel, allocates 16-slot arrays and buffers
 * and copies wave settings from the active water material, so it must run before Update, which
 * uses all of them. Each Update places 16 points across the observed transforms, dispatches the
 * kernel and queues an asynchronous readback. SamplePoint returns the height of the stored point
 * horizontally nearest a query.
 */
using UnityEngine;
using UnityEngine.Rendering;
using System.Collections.Generic;

public class WaveSampler : MonoBehaviour
{
    [SerializeField] private ComputeShader _compute;
    private int _kernelIndex;
    private uint _samplerGroupSize;
    /// <summary>
    /// Points sampled per frame; sizes both arrays and both GPU buffers.
    /// </summary>
    private const int INPUT_COUNT = 16;

    private ComputeBuffer _positionInputBuffer;
    private ComputeBuffer _positionOutputBuffer;

    private Vector3[] _positionInputArray;
    private Vector3[] _positionArray;

    /// <summary>
    /// Pending readbacks, oldest first; Update caps the queue at 8.
    /// </summary>
    private Queue<AsyncGPUReadbackRequest> _requests = new Queue<AsyncGPUReadbackRequest>();

    private readonly List<Transform> _observedTransforms = new List<Transform>();

    void Start()
    {
        _kernelIndex = _compute.FindKernel("WaterHeightSampler");

        _compute.GetKernelThreadGroupSizes(_kernelIndex, out _samplerGroupSize, out _, out _);

        _positionInputArray = new Vector3[INPUT_COUNT];
        _positionArray = new Vector3[INPUT_COUNT];

        // Each element is a Vector3, so the stride is three floats.
        _positionInputBuffer = new ComputeBuffer(INPUT_COUNT, sizeof(float) * 3);
        _positionOutputBuffer = new ComputeBuffer(INPUT_COUNT, sizeof(float) * 3);
        
        var activeWater = DayNightController.Instance._activeWater;
        CopyFloatProperty(activeWater, _compute, "_Height_");
        CopyFloatProperty(activeWater, _compute, "_Length");
        CopyFloatProperty(activeWater, _compute, "_Stretch");
        CopyFloatProperty(activeWater, _compute, "_Speed_");
        CopyFloatProperty(activeWater, _compute, "_Scale_");
        CopyVectorProperty(activeWater, _compute, "_Direction_");
        CopyTextureProperty(activeWater, _compute, "_WaveAlpha");

        // The sampler's own transform is always observed, so Update's modulo and division never
        // see a zero count.
        _observedTransforms.Add(transform);
    }

    private void OnDestroy()
    {
        _positionInputBuffer?.Dispose();
        _positionOutputBuffer?.Dispose();
    }

    public void ObserveObject(Transform toObserve)
    {
        _observedTransforms.Add(toObserve);
    }

    private void Update()
    {
        // Slots are dealt round-robin: with 2 transforms, slot 5 goes to the second (5 % 2 = 1) as
        // its sample 2 (5 / 2), placed 8 units ahead along its forward.
        for (int i = 0; i < _positionInputArray.Length; i++)
        {
            var targetObject = _observedTransforms[i % _observedTransforms.Count];
            var position = targetObject.position;

            int sampleIdx = i / _observedTransforms.Count;

            position += targetObject.forward * (sampleIdx * 4);
            // Only the horizontal position is sent; the returned y is what SamplePoint reads.
            position.y = 0f;

            _positionInputArray[i] = position;
        }

        _compute.SetFloat("_Time", Time.timeSinceLevelLoad);
        _compute.SetBuffer(_kernelIndex, "positionInputBuffer", _positionInputBuffer);
        _compute.SetBuffer(_kernelIndex, "positionBuffer", _positionOutputBuffer);

        _positionInputBuffer.SetData(_positionInputArray);
        // Groups are count divided by group size in integers, so 16 points with a group size of 8
        // dispatch 2 groups.
        _compute.Dispatch(_kernelIndex, (int)(_positionInputBuffer.count / _samplerGroupSize), 1, 1);

        // No new readback is queued while 8 are already pending.
        if (_requests.Count < 8)
        {
            _requests.Enqueue(AsyncGPUReadback.Request(_positionOutputBuffer));
        }

        // Requests retire in order: a failed one is dropped, and the loop stops at the first still
        // in flight.
        while (_requests.Count > 0)
        {
            var req = _requests.Peek();

            if (req.hasError)
            {
                Debug.Log("GPU readback error detected.");
                _requests.Dequeue();
            }
            else if (req.done)
            {
                _positionOutputBuffer.GetData(_positionArray);
                _requests.Dequeue();
            }
            else
                break;
        }
    }

    /// <summary>
    /// Ties go to the later point, since only larger distances are skipped; before any readback
    /// every point is zero, so the result is 0.
    /// </summary>
    public float SamplePoint(Vector3 position)
    {
        float bestDist = float.MaxValue;
        float bestHeight = 0f;
        
        foreach (var point in _positionArray)
        {
            var vecToCurrent = position - point;
            vecToCurrent.y = 0f;

            float dist = vecToCurrent.sqrMagnitude;
            if (dist > bestDist)
                continue;

            bestDist = dist;
            bestHeight = point.y;

        }

        return bestHeight;
    }

    void OnDrawGizmosSelected()
    {
        // Skips drawing before Start allocates the array or while disabled.
        if (_positionArray == null || !enabled) return;

        foreach (var point in _positionArray)
        {
            Gizmos.DrawSphere(point, 5f);
        }
    }

    private void CopyFloatProperty(Material sourceMaterial, ComputeShader destination, string property)
    {
        var propertyId = Shader.PropertyToID(property);

        destination.SetFloat(propertyId, sourceMaterial.GetFloat(propertyId));
    }

    private void CopyVectorProperty(Material sourceMaterial, ComputeShader destination, string property)
    {
        var propertyId = Shader.PropertyToID(property);

        destination.SetVector(propertyId, sourceMaterial.GetVector(propertyId));
    }

    private void CopyTextureProperty(Material sourceMaterial, ComputeShader destination, string property)
    {
        var propertyId = Shader.PropertyToID(property);

        // Textures bind per kernel, so _kernelIndex must already be set, as Start does first.
        destination.SetTexture(_kernelIndex, propertyId, sourceMaterial.GetTexture(propertyId));
    }
}
