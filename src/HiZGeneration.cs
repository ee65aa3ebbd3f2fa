/*
 * Builds a hierarchical depth ("Hi-Z") texture from the camera's depth. The texture is square, a
 * power of two, capped at 1024, and has manual mips. Start and SetUp size it from the camera's
 * larger pixel dimension and expose it through static properties for the cullers. SetUp records
 * commands into a caller-supplied CommandBuffer. Those commands blit depth into mip 0, then reduce
 * it repeatedly through temporary half-size targets, copying each result into the next mip.
 */
using UnityEngine;
using UnityEngine.Rendering;

public class HiZGeneration : MonoBehaviour
{
    public static HiZGeneration Instance { get; set; }
    
    private Camera _Camera;
    private CommandBuffer _commandBuffer;
    private Material _generateBufferMaterial;

    [SerializeField] private Shader _generateBufferShader;
    
    [SerializeField] private RenderTexture _hiZDepthTexture;
    public static RenderTexture HiZDepthTexture { get; private set; }
    public static int HiZTextureSize { get; private set; }

    [SerializeField] private CameraEvent _CameraEvent = CameraEvent.AfterDepthTexture;

    const int MAXIMUM_BUFFER_SIZE = 1024; // Just to be sure.

    private void Awake()
    {
        _Camera = GetComponent<Camera>();
        _generateBufferMaterial = new Material(_generateBufferShader);
        // Asks the camera to render a depth texture in addition to its existing modes.
        _Camera.depthTextureMode |= DepthTextureMode.Depth;
    }

    private void Start()
    {
        int size = GetSize();
        EnsureTexture(size);
        HiZDepthTexture = _hiZDepthTexture;
        Instance = this;
    }
    
    private void OnDestroy()
    {
        if (_Camera != null && _commandBuffer != null)
        {
            _Camera.RemoveCommandBuffer(_CameraEvent, _commandBuffer);
            _commandBuffer = null;
        }

        if (_hiZDepthTexture != null)
        {
            _hiZDepthTexture.Release();
            _hiZDepthTexture = null;
        }

        if (_generateBufferMaterial != null)
        {
            Destroy(_generateBufferMaterial);
        }

        if (Instance == this)
        {
            Instance = null;
        }
    }

    public void SetUp(CommandBuffer commandBuffer)
    {
        int size = GetSize();
        // For example, a size of 1024 gives 10 reductions, producing sizes 512 down to 1 for mips
        // 1 through 10.
        int numMips = (int)Mathf.Floor(Mathf.Log(size, 2));
        EnsureTexture(size);
        HiZDepthTexture = _hiZDepthTexture;

        RenderTargetIdentifier hiZMap = new RenderTargetIdentifier(HiZDepthTexture);

        if (_generateBufferMaterial == null)
        {
            _generateBufferMaterial = new Material(_generateBufferShader);
        }

        // Blit depth texture.
        commandBuffer.Blit(null, hiZMap, _generateBufferMaterial, (int)HiZShaderPass.Blit);

        int[] hiZTextureIDs = new int[numMips];

        // Downsize.
        for (int i = 0; i < numMips; i++)
        {
            hiZTextureIDs[i] = Shader.PropertyToID("_hiZTempBuffer" + i);

            size >>= 1;

            // Clamps the size at 1, so halving a 1-pixel level never yields a zero-sized target.
            if (size == 0)
            {
                size = 1;
            }

            commandBuffer.GetTemporaryRT(hiZTextureIDs[i], size, size, 0, FilterMode.Point, RenderTextureFormat.RHalf, RenderTextureReadWrite.Linear);

            if (i == 0)
            {
                // The first reduction reads the full-size map, and each later one reads the
                // previous temporary target.
                commandBuffer.Blit(hiZMap, hiZTextureIDs[0], _generateBufferMaterial, (int)HiZShaderPass.Reduce);
            }
            else
            {
                commandBuffer.Blit(hiZTextureIDs[i - 1], hiZTextureIDs[i], _generateBufferMaterial, (int)HiZShaderPass.Reduce);
            }

            // Each reduced level is copied into mip i+1 of the Hi-Z texture.
            commandBuffer.CopyTexture(hiZTextureIDs[i], 0, 0, hiZMap, 0, i + 1);

            if (i >= 1)
            {
                // The previous temporary target is released only after the current level has read
                // it. The last one is released after the loop.
                commandBuffer.ReleaseTemporaryRT(hiZTextureIDs[i - 1]);
            }
        }

        commandBuffer.ReleaseTemporaryRT(hiZTextureIDs[numMips - 1]);
    }

    int GetSize()
    {
        int size = Mathf.Max(_Camera.pixelWidth, _Camera.pixelHeight);

        // For example, 1920x1080 takes 1920, rounds up to 2048 and is capped to 1024.
        size = Mathf.Min(Mathf.NextPowerOfTwo(size), MAXIMUM_BUFFER_SIZE);

        return size;
    }

    bool EnsureTexture(int size)
    {
        // Recreates the texture only when it is missing or its size changed, and updates
        // HiZTextureSize to match. Returns whether a new texture was made.
        if (_hiZDepthTexture == null || _hiZDepthTexture.width != size || _hiZDepthTexture.height != size)
        {
            if (_hiZDepthTexture != null)
            {
                _hiZDepthTexture.Release();
            }

            HiZTextureSize = size;
            _hiZDepthTexture = new RenderTexture(size, size, 0, RenderTextureFormat.RHalf, RenderTextureReadWrite.Linear)
            {
                filterMode = FilterMode.Point,
                useMipMap = true,
                autoGenerateMips = false
            };
            _hiZDepthTexture.Create();
            _hiZDepthTexture.hideFlags = HideFlags.HideAndDontSave;

            return true;
        }

        return false;
    }

    /// <summary>
    /// The values are material pass indices passed to Blit.
    /// </summary>
    enum HiZShaderPass
    {
        Blit = 0,
        Reduce = 1,
    }
}
