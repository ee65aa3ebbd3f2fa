/*
 * Runs in edit mode too. Start binds a baked texture to the water material as _WaterCullTexture,
 * with a scale and offset that, applied as position times scale plus offset, map a square of
 * _orthographicSize world units centred on _worldOffset onto 0 to 1. Gizmos draw that square and
 * the water mesh.
 */
using LPWAsset;
using UnityEngine;
using UnityEngine.Rendering;

[ExecuteInEditMode]
public class WaterHoleBaker : MonoBehaviour
{
    public static WaterHoleBaker Instance { get; private set; }

    public RenderTexture BakeTo;
    [SerializeField] private int _orthographicSize = 100;
    private int _bakedTextureResolution = 256;
    [SerializeField] private Texture2D BakedTexture;

    [SerializeField] private Mesh _waterMesh;
    [SerializeField] private Material _someGenericMaterial;
    [SerializeField] private Vector3 _worldOffset;
    
    private CommandBuffer _buffer;

    void Start()
    {
        var lpwa = GetComponent<LowPolyWaterScript>();
        
        lpwa.material.SetTexture("_WaterCullTexture", BakedTexture);
        lpwa.material.SetTextureScale("_WaterCullTexture", Vector2.one / _orthographicSize);
        // With size 100 and world offset x 50, the scale is 0.01 and offset x is -0.5 + 0.5 = 0,
        // so world x 50 maps to 0.5, the texture's centre.
        lpwa.material.SetTextureOffset("_WaterCullTexture", new Vector2(-_worldOffset.x /  _orthographicSize + 0.5f, -_worldOffset.z / _orthographicSize + 0.5f));
    }

    private void OnDestroy()
    {
        if (_buffer != null) {
            _buffer.Dispose();
        }

        if (Instance == this) {
            Instance = null;
        }
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.green;
        
        Gizmos.DrawWireCube(_worldOffset, new Vector3(_orthographicSize, 0, _orthographicSize));
        Gizmos.color = Color.blue;
        
        Gizmos.DrawWireMesh(_waterMesh);
        Gizmos.color = Color.white;
    }
}
