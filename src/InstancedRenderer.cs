/*
 * Collects enabled scene mesh renderers whose shader is on an accepted list into batches keyed by
 * mesh and material, disables the originals, and draws the batches through command buffers
 * attached to a camera and to the sun and moon lights. Awake installs the singleton only when the
 * -renderer flag is on the command line. Start waits for DetailsSceneLoaded, then
 * TestAddEverything builds every batch, sizes shared LOD data and the BigBatchCuller, fills and
 * activates each batch, and builds the camera buffers if a camera was queued. LateUpdate activates
 * later batches under a time budget and builds the shadow buffer once Hi-Z depth exists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using JetBrains.Annotations;
using MEC;
using UnityEngine;
using UnityEngine.Rendering;
using Debug = UnityEngine.Debug;

/// <summary>
/// This"hides" trees, rocks, etc in BigBatchCullers so they're only drawn when visible.
/// Also, on start, it creates the big batch cullers.
/// 
/// Add things to the renderer on awake, using min batch count variable to determine
/// when to actually start batching.
/// </summary>
public class InstancedRenderer : MonoBehaviour
{
    /// <summary>
    /// Drawn count at which a batch becomes worth activating unless it is ForceEnabled; a batch
    /// with 9 drawn objects stays inactive and its 10th object can activate it.
    /// </summary>
    public const int MinObjectsToBatch = 10;
    
    /// <summary>
    /// Set in Awake; most static members below read through it without a null check, so they
    /// require Awake to have run with the renderer flag present.
    /// </summary>
    private static InstancedRenderer _instance;
    public static InstancedRenderer Instance {
        get {
            return _instance;
        }
    }
    
    /// <summary>
    /// Gates the incremental activation pass in LateUpdate.
    /// </summary>
    [SerializeField]
    private bool _activate = true;
    
    /// <summary>
    /// Batches in creation order until TestAddEverything sorts them by material name;
    /// _batchesProcessed indexes into this list, so removals must adjust that counter.
    /// </summary>
    private readonly List<Batch> _batches = new List<Batch>();
    
    [SerializeField] public bool _depthOnly;

    public static bool DepthOnly {
        get { return _instance._depthOnly; }
    }
    
    public static bool Exists {
        get { return _instance != null; }
    }

    /// <summary>
    /// Set whenever creating things over time.
    /// </summary>
    public static bool CreatingObjectsOverTime { get; set; }
    
    /// <summary>
    /// Inspector counter of batches activated by LateUpdate or AddToBatch, lowered by
    /// BatchDeactivated and reset by UnloadAll.
    /// </summary>
    [SerializeField]
    private int _activeBatchCount;
    
    [SerializeField]
    private List<string> _activeBatchNames;
    
    /// <summary>
    /// Index of the next batch LateUpdate will examine; every batch below it has already been
    /// examined, whether or not it was activated.
    /// </summary>
    private int _batchesProcessed;
    
    private BatchableObject _hiddenBatchableObject;

    [SerializeField]
    private float _minSizeOnScreen = 0.005f;

    public static float MinimumSizeOnScreen {
        get {
            return _instance._minSizeOnScreen;
        }
    }
    
    private bool _useDebugger;
    private float _debugBatch;

    
    [SerializeField]
    private ComputeShader _cullingShader;

    /// <summary>
    /// Returns null instead of throwing when no instance exists, which is the case when Awake
    /// deactivated the object.
    /// </summary>
    public static ComputeShader CullingShader {
        get {
            if (_instance == null) {
                return null;
            }
            
            return _instance._cullingShader;
        }
    }
    
    /// <summary>
    /// Found by name in Awake; stays null, with an error logged, when the shader is not available
    /// in the build.
    /// </summary>
    public static Shader ProceduralDepthShader { get; private set; }
    
    private double _lastCullPass;
    private int _cullBatch;

    protected void Awake()
    {        
        // GetArg returns the matching argument itself or null, so the renderer runs only when
        // -renderer appears among the arguments; otherwise the object deactivates and _instance
        // stays null.
        var rend = GetArg("-renderer");
        if (String.IsNullOrEmpty(rend)) {
            gameObject.SetActive(false);
            return;
        }
        
        _instance = this;
        
        ProceduralDepthShader = Shader.Find("GAQ/Procedural/ZOnly");

        if (ProceduralDepthShader == null) {
            PunkLog.LogError(LogType.Rendering, "NULL DEPTH SHADER ON PROCEDURAL INSTANCING");
        }
    }

    /// <summary>
    /// Wait for the detail scene to load,
    /// then add everything in it to the big batch cullers.
    /// </summary>
    protected void Start()
    {
        Timing.RunCoroutine(WaitForSecondScene());
    }

    /// <summary>
    /// MEC coroutine that polls once per frame until the static flag is set, then builds all
    /// batches.
    /// </summary>
    private IEnumerator<float> WaitForSecondScene()
    {
        while (!_detailsSceneLoaded) {
            yield return Timing.WaitForOneFrame;
        }
        
        TestAddEverything();
        // The flag is static and outlives this object, so it is reset here; otherwise a later
        // instance would see a stale true and build immediately.
        _detailsSceneLoaded = false;
    }
    
    /// <summary>
    /// Static, so DetailsSceneLoaded works without a reference to this component and even before
    /// its Start runs.
    /// </summary>
    private static bool _detailsSceneLoaded;
    /// <summary>
    /// This is called after all loading has finished.
    /// </summary>
    public static void DetailsSceneLoaded()
    {
        _detailsSceneLoaded = true;
    }

    protected void OnDestroy()
    {
        if (_instance == this) {
            _instance = null;
        }
        
        // Releases batch resources, then detaches each command buffer from the camera or lights it
        // was added to before disposing of it.
        foreach (var batch in _batches) {
            batch.Dispose();
        }
        
        if (_commandBuffer != null) {
            if (_hookedCam != null) {
                _hookedCam.RemoveCommandBuffer(CameraEvent.AfterGBuffer, _commandBuffer);
            }
            _commandBuffer.Dispose();
        }
        
        if (_commandBufferScene != null) {
            _commandBufferScene.Dispose();
        }
        
        if (_depthCommandBuffer != null) {
            if (_hookedCam != null) {
                _hookedCam.RemoveCommandBuffer(CameraEvent.BeforeLighting, _depthCommandBuffer);
            }
            _depthCommandBuffer.Dispose();
        }
        
        if (_shadowCommandBuffer != null) {
            // The shadow buffer was added to both the sun and the moon, so it is removed from
            // each.
            if (DayNightController.Instance != null && DayNightController.Instance._SunLight != null) {
                DayNightController.Instance._SunLight.RemoveCommandBuffer(LightEvent.AfterShadowMapPass, _shadowCommandBuffer);
                DayNightController.Instance.MoonLight.RemoveCommandBuffer(LightEvent.AfterShadowMapPass, _shadowCommandBuffer);
            }
            _shadowCommandBuffer.Dispose();
        }
    }

    [ContextMenu("TestAddEverything")]
    [UsedImplicitly]
    private void TestAddEverythingContextItem()
    {
        // Turns off vsync when the build is started from the inspector context menu, so the frame
        // rate is not capped at the display refresh rate.
        QualitySettings.vSyncCount = 0;
        TestAddEverything();
    }

    public static void TestAddEverything()
    {
        // FindObjectsOfType returns only active objects; disabled renderers are skipped without
        // being counted, while those with a null material, an unaccepted shader or no mesh count
        // as skipped.
        var allRenderers = FindObjectsOfType<MeshRenderer>();
        var totalAdded = 0;
        var totalSkipped = 0;
        
        Dictionary<Shader, int> foundShaders = new Dictionary<Shader, int>();
        foreach (var rend in allRenderers) {
            if (!rend.enabled) {
                continue;
            }

            if (rend.sharedMaterial != null) {
                var current = 0;
                foundShaders.TryGetValue(rend.sharedMaterial.shader, out current);
                foundShaders[rend.sharedMaterial.shader] = current + 1;
            }
            
            
            if (rend.sharedMaterial == null) {
                Debug.Log("Null material on " + rend.gameObject.name, rend);
                totalSkipped++;
                continue;
            }

            if (!IsMaterialBatchable(rend.sharedMaterial)) {
                totalSkipped++;
                continue;
            }

            var meshFilter = rend.GetComponent<MeshFilter>();
            var mesh = meshFilter.sharedMesh;

            if (mesh == null) {
                totalSkipped++;
                continue;
            }

            // Snapshot of the renderer's world position, rotation and lossy scale, which is the
            // combined scale of its whole parent chain.
            var batchObj = new BatchableObject {
                Material = rend.sharedMaterial,
                Mesh = mesh,
                Position = rend.transform.position,
                Rotation = rend.transform.rotation,
                Scale = rend.transform.lossyScale,
            };

            // Uses a null parent and the default forceBatchEnabled of true, so every batch created
            // here is marked ForceEnabled and is not held back by MinObjectsToBatch.
            var handle = _instance.AddToBatch(batchObj, null);

            if (handle != null) {
                // A BatchHookGrabber on the same object receives the handle, and the renderer is
                // disabled so the object is not drawn both ways.
                var grabber = rend.GetComponent<BatchHookGrabber>();
                if (grabber != null) {
                    grabber.SetHandle(handle);
                }
                
                rend.enabled = false;
                totalAdded++;
            } else {
                totalSkipped++;
            }
        }
        
        // Ordinal sort by material name puts batches that share a material next to each other; it
        // runs before the totals below, so culler layout follows this sorted order.
        _instance._batches.Sort((x, y) =>
            string.Compare(x.Mat.name, y.Mat.name, StringComparison.Ordinal));
        
        //all other renderers are no longer needed.
        allRenderers = null;
        
        // Each LODGroup is destroyed (Unity defers this to the end of the frame), and the array
        // references are dropped before GC.Collect so the arrays can be reclaimed.
        var lodGroups = FindObjectsOfType<LODGroup>();
        foreach(var lod in lodGroups) {
            Destroy(lod);
        }
        lodGroups = null;
        
        GC.Collect();

        var totalInstances = 0;
        
        // Order matters here. LOD counts are summed first to size the shared batch data. Each
        // PrepareBatchTotals call then takes the running instance total and returns the updated
        // one, and the final value sizes the culler before batches fill it.
        var totalLOD = 0;
        foreach (var batch in _instance._batches) {
            totalLOD += batch.GetLodCount();
        }
        
        Batch.SetupSharedBatch(totalLOD);
        
        foreach (var batch in _instance._batches) {
            totalInstances = batch.PrepareBatchTotals(totalInstances);
        }

        BigBatchCuller.Instance = new BigBatchCuller(Batch.BatchCountIncludingLods, totalInstances);
        
        foreach (var batch in _instance._batches) {
            batch.FillBigBatchCuller();
        }

        // Activates each batch and counts it in _batchesProcessed, so LateUpdate's activation loop
        // finds nothing left to do for them.
        foreach (var batch in _instance._batches) {
            batch.Activate();
            _instance._batchesProcessed++;
        }
        
        BigBatchCuller.Instance.CopyAllBuffers();

        Debug.LogFormat("Finished TestAddEverything: added {0}, skipped {1}", totalAdded, totalSkipped);

        // If HookUpNewCamera arrived before any batch existed, the camera it stored in _setUpFor
        // gets its command buffers now.
        if (_instance._setUpFor != null) {
            _instance.ConstructCommandBuffer(_instance._setUpFor);
            _instance._setUpFor = null;
        }
    }

    /// <summary>
    /// Once per second toggles every qualifying batch on and off; batches below MinObjectsToBatch
    /// that are not forced always end up disabled.
    /// </summary>
    private IEnumerator<float> ActivateTestStaggeredCo()
    {
        _activate = true;

        var setEnabled = true;
        while (true) {
            yield return Timing.WaitForSeconds(1f);

            setEnabled = !setEnabled;

            foreach (var batch in _batches) {
                batch.Enabled = setEnabled && (batch.DrawnCount >= MinObjectsToBatch || batch.ForceEnabled);
            }
        }
    }

    private void LateUpdate()
    {
        // Runs only after objects are no longer being created over time. After each activation it
        // checks LoadingUtils' stopwatch and breaks when CheckStopwatch returns true; the next
        // frame resumes from _batchesProcessed.
        if (_activate && _batchesProcessed < _batches.Count && !CreatingObjectsOverTime) {
            LoadingUtils.StartStopwatch();

            while (_batchesProcessed < _batches.Count) {
                var batch = _batches[_batchesProcessed];
                // Small unforced batches are passed over and not revisited here; AddToBatch can
                // activate them later when they reach exactly MinObjectsToBatch, because their
                // index is then below _batchesProcessed.
                if (batch.DrawnCount >= MinObjectsToBatch || batch.ForceEnabled) {
                    batch.Activate();
                    _batchesProcessed++;
                    _activeBatchCount++;
                    
                    // _batchesProcessed has already been incremented, so index minus one is the
                    // batch just activated.
                    _activeBatchNames.Add(_batches[_batchesProcessed - 1].Mesh.name);
                    
                    if (LoadingUtils.CheckStopwatch()) {
                        break;
                    }

                    LoadingUtils.ResumeStopwatch();
                } else {
                    _batchesProcessed++;
                }
            }
        }
        
        var cullBounds = new Bounds(Vector3.zero, Vector3.one * 150000);
        
        // External subscribers run first each frame, followed by every enabled batch's own
        // preparation.
        if (PrepareForDraw != null) {
            PrepareForDraw();
        }
        
        
        foreach (var batch in _batches) {
            if (!batch.Enabled) {
                continue;
            }
            
            batch.PrepareForDraw();
        }

        // A frame with no cached camera only caches Camera.main and returns, so camera position
        // updates and shadow buffer creation begin on a later frame.
        if (_instance._mainCam == null) {
            _instance._mainCam = Camera.main;
            return;
        }
       

        if (_commandBuffer != null && BigBatchCuller.Instance != null) {
            BigBatchCuller.Instance.UpdateCameraPosition();
        }
        
        // The shadow buffer is built once, on the first frame where both the Hi-Z depth texture
        // and the culler exist, and LateUpdate never rebuilds it afterwards.
        if (_shadowCommandBuffer == null && HiZGeneration.HiZDepthTexture != null && BigBatchCuller.Instance != null) {
            ConstructLightingBuffers();
        }
    }

    /// <summary>
    /// we call this once terrain chunks are spawned, AND
    /// when we set a new camera we must call this, because we don't have
    /// an API to "remove and re-add" command buffers to lightings / cameras
    /// our way.
    /// </summary>    
    /// <param name="camera"></param>
    public static void HookUpNewCamera(Camera camera  )
    {
        if (_instance == null) {
            return;
        }

        // This does nothing when Awake disabled the renderer. With no batches yet, the camera is
        // parked in _setUpFor and TestAddEverything builds its buffers after filling the culler;
        // otherwise the buffers are rebuilt immediately for this camera.
        if (_instance._batches.Count == 0) {
            _instance._setUpFor = camera;
            return;
        }
        
        _instance._mainCam = camera;
        _instance.ConstructCommandBuffer(camera);
    }

    /// <summary>
    /// Called whenever we want to construct the first command buffer.
    /// </summary>
    /// <param name="cam"></param>
    private void ConstructCommandBuffer(Camera cam) 
    {
        if (cam == null) {
            cam = Camera.main;
            
        }
        
        // An earlier buffer is removed from the camera it was hooked to before it is disposed of,
        // so switching cameras leaves nothing on the old camera.
        if (_commandBuffer != null) {
            if (_hookedCam != null) {
                _hookedCam.RemoveCommandBuffer(CameraEvent.AfterGBuffer, _commandBuffer);
            }
            _commandBuffer.Dispose();
        }
        
        _commandBuffer = new CommandBuffer(){name = "InstancedRenderer"};
        // Culling commands are recorded first. A GPU fence created and waited on in the same
        // buffer makes the draws recorded after it wait until the work before the fence has
        // passed.
        BigBatchCuller.Instance.RunCull(_commandBuffer, false);
            
        
        var thisFence = _commandBuffer.CreateGPUFence();
        _commandBuffer.WaitOnGPUFence(thisFence);
        
        // The keyword is switched on only around the batch draws and disabled again afterwards, so
        // it does not stay active for later rendering; the light and specular colour globals are
        // set once before the draws.
        _commandBuffer.EnableShaderKeyword("LIGHTPROBE_SH");

        _commandBuffer.SetGlobalVector("_LightColor0", new Vector4(1, 1, 0, 0));
        _commandBuffer.SetGlobalVector("_SpecColor", new Vector4(1, 1, 1, 1));
        _commandBuffer.SetGlobalVector("_PunkLightColor0", new Vector4(1, 1, 0, 0));
        _commandBuffer.SetGlobalVector("_PunkSpecColor", new Vector4(1, 1, 1, 1));

        foreach (var batch in _batches) {
            
            if (!batch.Enabled) {
                continue;
            }

            batch.DrawMain(_commandBuffer);
        }

        _commandBuffer.DisableShaderKeyword("LIGHTPROBE_SH");
        
        
        
        cam.AddCommandBuffer(CameraEvent.AfterGBuffer, _commandBuffer);
        
        //This generates a Hi-Z mipmap buffer from the camera depth texture,
        //which is then used to cull the rendering.

        if (_depthCommandBuffer != null) {
            if (_hookedCam != null) {
                _hookedCam.RemoveCommandBuffer(CameraEvent.BeforeLighting, _depthCommandBuffer);
            }
            _depthCommandBuffer.Dispose();
        }
        
        // Rebuilt together with the main buffer; _hookedCam records the camera holding both, so
        // the next rebuild or OnDestroy can detach them.
        _depthCommandBuffer = new CommandBuffer(){name = "InstancedDepthHiZ"};
        HiZGeneration.Instance.SetUp(_depthCommandBuffer);
        cam.AddCommandBuffer(CameraEvent.BeforeLighting, _depthCommandBuffer);
        _hookedCam = cam;
    }
    
    /// <summary>
    /// Builds the shadow pass command buffer and hooks it up to the sun and moon lights.
    /// </summary>
    private void ConstructLightingBuffers()
    {
        // Culls with the shadow flag, then records depth draws for the batches enabled at this
        // moment; batches enabled later are not in this buffer. One buffer is attached to both the
        // sun and the moon after their shadow-map passes.
        _shadowCommandBuffer = new CommandBuffer(){name = "InstancedShadowPass"};   
        BigBatchCuller.Instance.RunCull(_shadowCommandBuffer, true);

        foreach (var batch in _batches) {
            if (!batch.Enabled) {
                continue;
            }

            batch.DrawDepth(_shadowCommandBuffer);
        }
        
        DayNightController.Instance._SunLight.AddCommandBuffer(LightEvent.AfterShadowMapPass, _shadowCommandBuffer);
        DayNightController.Instance.MoonLight.AddCommandBuffer(LightEvent.AfterShadowMapPass, _shadowCommandBuffer);
    }

    
    /// <summary>
    /// Builds a second command buffer that draws the main pass of all enabled batches.
    /// </summary>
    private void ConstructSceneCommandBuffer()
    {
        // Records the same culling, fence and main-pass draws as the camera buffer, but without
        // the colour globals; the buffer is stored in _commandBufferScene and not attached to
        // anything here.
        if (_commandBufferScene != null) {
            _commandBufferScene.Dispose();
        }
         
        _commandBufferScene = new CommandBuffer(){name = "InstancedRendererScene"};
        BigBatchCuller.Instance.RunCull(_commandBufferScene, false);

        var thisFence = _commandBufferScene.CreateGPUFence();
        _commandBufferScene.WaitOnGPUFence(thisFence);
        
        _commandBufferScene.EnableShaderKeyword("LIGHTPROBE_SH");
        
        foreach (var batch in _batches) {
            if (!batch.Enabled) {
                continue;
            }

            batch.DrawMain(_commandBufferScene);
        }
        
        _commandBufferScene.DisableShaderKeyword("LIGHTPROBE_SH");
    }

    private CommandBuffer _commandBuffer;
    private CommandBuffer _depthCommandBuffer;
    
    private CommandBuffer _commandBufferScene;
    private CommandBuffer _shadowCommandBuffer;

    public event Action PrepareForDraw;
    
    /// <summary>
    /// Tries to add an object to a batch, creating batches as needed.
    /// Returns null if the batch cannot be rendered
    /// forceBatchEnabled forces batches to enable regardless of size.
    /// </summary>
    /// <param name="batchableObject"></param>
    /// <param name="parent"></param>
    /// <param name="forceBatchEnabled"></param>
    private BatchHandle  AddToBatch(BatchableObject batchableObject, Transform parent, bool forceBatchEnabled = true)
    {
        var mesh = batchableObject.Mesh;
        var material = batchableObject.Material;

        if (!IsMaterialBatchable(material)) {
            return null;
        }
        
        Batch foundBatch = null;
        var foundIndex = 0;

        // Looks for a batch with the same mesh and material that is neither enabled nor full;
        // enabled batches never receive new objects, so objects added after activation start a
        // fresh batch.
        for (; foundIndex < _batches.Count; foundIndex++) {
            var batch = _batches[foundIndex];

            if (batch.Enabled || batch.Mesh != mesh || batch.Mat != material) {
                continue;
            }
    
            if (batch.IsFull) {
                continue;
            }
            
            foundBatch = batch;  
            break;
            
        }
        
        // A new batch is appended, so foundIndex, which the loop left equal to the old Count, is
        // its index.
        if (foundBatch == null) {
            foundBatch = new Batch(mesh, material);
            _batches.Add(foundBatch);
        }
        
        var result = foundBatch.Add(batchableObject, parent);

        // A batch that reaches exactly MinObjectsToBatch, or that is forced, is activated here
        // only if LateUpdate has already passed its index; otherwise LateUpdate handles it. With
        // _batchesProcessed at 4, a batch at index 2 reaching 10 activates now, while one at index
        // 6 waits.
        if (foundBatch.DrawnCount == MinObjectsToBatch || foundBatch.ForceEnabled) {
            if (!foundBatch.Enabled && _batchesProcessed > foundIndex) {
                _activeBatchCount++;
                
                _activeBatchNames.Add(foundBatch.Mesh.name);
                foundBatch.Activate();
            }
        }

        // ForceEnabled is set after the activation check, so it affects later calls and LateUpdate
        // rather than this call.
        if (forceBatchEnabled) {
            foundBatch.ForceEnabled = true;
        }

        return result;
    }

    /// <summary>
    /// Accepts shaders whose names exactly match a fixed list (the comparison is case-sensitive).
    /// Any other name is logged as unsupported, and only the three lighting-base names at the end
    /// are accepted after that log line.
    /// </summary>
    public static bool IsMaterialBatchable(Material material)
    {
        if (material == null) {
            Debug.Log("Null material!?");
            return false;
        }
        
        var shaderName = material.shader.name;

        if (shaderName == "Custom/Trees") {
            return true;
        }
        
        if (shaderName == "Custom/Terrain") {
            return true;
        }
        
        if (shaderName == "Custom/CaveGrass") {
            return true;
        }
        
        if (shaderName == "Custom/Grass") {
            return true;
        }
        
        if (shaderName == "Custom/GradientVertex") {
            return true;
        }
        
        if (shaderName == "Custom/Base") {
            return true;
        }
        
        if (shaderName == "Custom/GradientVertex_Rock") {
            return true;
        }
        
        if (shaderName == "Custom/Ice") {
            return true;
        }
        
        if (shaderName == "Custom/Mushrooms") {
            return true;
        }
        
        if (shaderName == "Custom/GradientWaterBob") {
            return true;
        }
        
        if (shaderName == "Custom/Standard_Normals") {
            return true;
        }
        
        if (shaderName == "Custom/GradientVertex 2 Sided") {
            return true;
        }
        
        if (shaderName == "Custom/GradientVertex_Emissive") {
            return true;
        }
        
        if (shaderName == "Custom/Crystals") {
            return true;
        }
        
        if (shaderName == "Custom/EmissiveInstanced") {
            return true;
        }
        
        if (shaderName == "Custom/GradientVertex_Scaler") {
            return true;
        }
        
        if (shaderName == "Custom/SandPillar") {
            return true;
        }
        
        if (shaderName == "Custom/SandPillar_Planes") {
            return true;
        }
        
        if (shaderName == "Custom/MechanicalBob") {
            return true;
        }
        
        if (shaderName == "Custom/IceStandardBlend") {
            return true;
        }
       
        
        if (shaderName == "Custom/Polops") {
            return true;
        }

        if (shaderName == "Custom/CaveGrass") {
            return true;
        }
        
        if (shaderName == "Custom/Standard_Normals_Moss") {
            return true;
        }

        if (shaderName == "Custom/Lichen") {
            return true;
        }

        if (shaderName == "Custom/Ivy") {
            return true;
        }

        if (shaderName == "Custom/Gradient_Ivy") {
            return true;
        }

        if (shaderName == "Custom/GradientVertex") {
            return true;
        }

        Debug.Log("Unsupported Shader " + shaderName);
        
        return shaderName == "Unlit/ProceduralLightingBase_VertFrag" ||
               shaderName == "GAQ/LightingBase" ||
               shaderName == "GAQ/Procedural/LightingBase";
    }

    /// <summary>
    /// Called by the secondary script to register itself, and get batched based on properties of the transform.
    /// </summary>
    public static BatchHandle Register(BatchableObject batchableObject, Transform parent)
    {
        // Uses the default forceBatchEnabled of true, so the receiving batch is marked
        // ForceEnabled; it requires the instance to exist.
        return _instance.AddToBatch(batchableObject, parent);
    }

    public static void UnloadAll()
    {
        if (_instance == null) {
            return;
        }
        
        // Disposes of every batch and resets the lists and counters so LateUpdate starts again
        // from index 0; command buffers are left as they are.
        foreach (var batch in _instance._batches) {
            batch.Dispose();
        }
        
        _instance._batches.Clear();
        _instance._activeBatchCount = 0;
        _instance._activeBatchNames.Clear();
        _instance._batchesProcessed = 0;
    }

    public static void RemoveBatch(Batch batch, bool forceRemove = false)
    {
        // Only batches already marked Destroyed are removed unless the removal is forced. Removing
        // an index below _batchesProcessed decrements the counter so it still points at the same
        // next batch; removing index 1 with the counter at 3 leaves it at 2.
        if (!batch.Destroyed && !forceRemove) {
            PunkLog.LogError(LogType.Rendering, "Attempted to remove a batch that hasn't been destroyed");
            return;
        }
        
        var index = _instance._batches.IndexOf(batch);
        _instance._batches.RemoveAt(index);
        
        if (_instance._batchesProcessed > index) {
            _instance._batchesProcessed--;
        }
    }

    /// <summary>
    /// Public call for a batch to get disabled.
    /// </summary>
    public static void BatchDeactivated()
    {
        _instance._activeBatchCount--;
    }

    public Shader[] CheapShaders;
    /// <summary>
    /// Returns a new Material copied from the given one, using the first CheapShaders entry whose
    /// name starts with that material's shader name, or null when none matches; each call creates
    /// another instance.
    /// </summary>
    public static Material GetCheapMaterial(Material proceduralMat)
    {
        var name = proceduralMat.shader.name;
        foreach (var shader in _instance.CheapShaders) {
            if (!shader.name.StartsWith(name)) {
                continue;
            }
            
            var cheapMat = new Material(proceduralMat);
            cheapMat.shader = shader;

            return cheapMat;
        }
        return null;
    }

    /// <summary>
    /// Camera waiting for its buffers until TestAddEverything has built batches; it is cleared once
    /// those buffers are constructed.
    /// </summary>
    private Camera _setUpFor;
    
    /// <summary>
    /// Set by HookUpNewCamera, or cached from Camera.main in LateUpdate when it is empty.
    /// </summary>
    private Camera _mainCam;

    /// <summary>
    /// Camera currently holding the main and depth command buffers.
    /// </summary>
    private Camera _hookedCam;

    /// <summary>
    /// Inspector-authored LOD chain: GetLods matches on Items[0], and each item has its own
    /// CullAtSize threshold, which defaults to 0.005.
    /// </summary>
    [Serializable]
    public class LodGroup
    {
        [Serializable]
        public class LodItem
        {
            public Mesh Mesh;
            public float CullAtSize = 0.005f;
            
        }
        
        public LodItem[] Items;
    }

    /// <summary>
    /// List of each LOD group, in ascending order of size on screen.
    /// </summary>
    public LodGroup[] LodGroups;

    /// <summary>
    /// Matches only the first item's mesh, so passing a lower-detail mesh returns null; the first
    /// matching group wins.
    /// </summary>
    public static LodGroup GetLods(Mesh mesh)
    {
        foreach (var group in _instance.LodGroups) {
            if (group.Items[0].Mesh == mesh) {
                return group;
            }
        }
        
        return null;
    }
    
    /// <summary>
    /// Exact, case-sensitive match that returns the matching argument string itself, not a value
    /// that follows it, or null when the argument is absent.
    /// </summary>
    private static string GetArg(string name)
    {
        var args = Environment.GetCommandLineArgs();
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == name)
            {
                return args[i];
            }
        }
        
        
        return null;
    }
    
}
