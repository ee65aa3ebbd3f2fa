/*
 * Drives the sky each frame: a sun vector turns about the z axis, more slowly by night than by
 * day, and its height gives the day phase. That phase blends three lighting presets, the day's
 * weather overrides and a cave blend into the skybox, clouds, water, fog, ambient light, sun and
 * moon intensity and music volume. Weather is picked per day from Days through GetWeather, and the
 * day advances at each sunrise. Update waits until BirdMovement.Instance exists, and static
 * methods copy the time of day to and from the bird for network sync.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LPWAsset;
using Random = UnityEngine.Random;

public class DayNightController : MonoBehaviour {
    // can access directly
    public static DayNightController Instance;

    [InfoHeader("Don't modify Night Curve \nWhen in the cave this system blends to night lighting regardless of time of day\n ", InfoType.None)]
    public AnimationCurve NightCurve;

    /// <summary>
    /// Only stops the sun turning; colors, fog and lights keep updating from the frozen position.
    /// </summary>
    public static bool paused;
    public int currentDay;
    /// <summary>
    /// Starts at a random 0 to 19 in Awake and grows by one each sunrise; its value mod 12 becomes
    /// the new day once currentDay reaches 30.
    /// </summary>
    private static int _dayCount = 0;
    public Weather currentWeather {
        get; set;
    }

    [HeaderAttribute("Weather")]
    public WeatherType[] Days = new WeatherType[30];

    private float fogBlend;
    public Weather[] WeatherDefinitons;
    private Color overrideColor;
    private float lightningTimer = 0;
    private float lightningGoal = 15f;
    /// <summary>
    /// Multiplier on sky, water, cloud and light values; 1 means no flash.
    /// </summary>
    private float flash = 1;

    public enum WeatherType {
        neutral,
        clear,
        rainy,
        overcast,
        foggy,
        lightning
    }

    /// <summary>
    /// One lighting preset; Update blends CurrentSettings toward TargetSettings by lightingVal,
    /// then toward NightLighting by caveLerp.
    /// </summary>
    [Serializable]
    public class LightInfo {
        [HeaderAttribute("Skybox")]
        [UnityEngine.Serialization.FormerlySerializedAs("SkyColor")]
        public Color SkyboxSkyColor;
        [Tooltip("Horizon Colour is used for fog colour")]
        public Color SkyboxHorizonColor;

        [HeaderAttribute("Ambient Lighting")]
        public Color LightingSkyColor;
        public Color LightingEquatorColor;
        public Color LightingGroundColor;

        [HeaderAttribute("Water/Ocean")]
        public Color HighWaterColor;
        public Color WaterMainColor;
        public Color FresnelColor;
        public Color ShoreColor;

        [HeaderAttribute("Other")]
        public Color ParticleColour;

        [HeaderAttribute("Clouds")]
        public Color CloudEmissive = Color.white;
        public float CloudBrightness = 1;
        public float fogDensity = 0.00015f;
    }

    /// <summary>
    /// Matched to a day by _Type; when enabled, its colors replace the preset sky, horizon, water
    /// and cloud colors, and its fogDensity replaces the target fog.
    /// </summary>
    [Serializable]
    public class Weather {
        public string name;
        public WeatherType _Type;

        [HeaderAttribute("Override Fog")]
        public bool enabled;
        public Color DayColor;
        public Color SunsetColor;
        public Color NightColor;
        public bool Rain;
        public bool Lightning;
        public float fogDensity = 0.00015f;

        [HeaderAttribute("Other")]
        public float fogMultiplyer = 1;
        public float CloudSize = 1;
        public float Sun = 2;
    }

    [HeaderAttribute("Core")]
    public Light MoonLight;
    public Light _SunLight;
    public AnimationCurve LightingCurve;
    public SFXContainer LightningSound;

    private Transform _trans, _parent;

    [HeaderAttribute("Simulation")]
    public LightInfo DayLighting;
    public LightInfo NightLighting;
    public LightInfo SunsetLighting;
    public float DayNightScale { get; set; }
    public static float TimeScale = 1;
    /// <summary>
    /// The sun turns 180 degrees in DayLength * TimeScale seconds while it is up and in NightLength
    /// * TimeScale while it is down, so with TimeScale 1 a full cycle takes 1000 seconds.
    /// </summary>
    private float DayLength = 600; // in seconds ?
    private float NightLength = 400; // in seconds ?

    [HeaderAttribute("Sky")]
    public Material Skybox;
    public Transform cloudGroup;
    public LightInfo TargetSettings {
        get; set;
    }
    public LightInfo CurrentSettings {
        get; set;
    }
    private Material activeCloudMat;
    public float yValue {
        get; set;
    }
    /// <summary>
    /// Set to abs(yValue) * 6; the Lerps clamp it, so presets reach their target once abs(yValue)
    /// is 1/6, and the sunset blend shows only near the horizon.
    /// </summary>
    public float lightingVal {
        get; set;
    }

    private Material _activeSkybox;
    private float _intensity;

    [HeaderAttribute("Ocean")]
    public LowPolyWaterScript[] _water;
    public Material _activeWater {
        get; set;
    }

    [HeaderAttribute("Cave")]
    [Tooltip("Moon Light Direction for Cave Lighting")]
    public Vector3 caveLightingDirection = new Vector3(-90, 0, 0);
    private float caveFogDensity = 0.0025f;
    public Texture2D CaveFogTexture;
    public Color caveFog {
        get; set;
    }
    /// <summary>
    /// Moves 0.5 per second toward 1 in caves and toward 0 outside, so a full switch takes two
    /// seconds.
    /// </summary>
    public float caveLerp {
        get; set;
    }
    public Color cloudColor {
        get; set;
    }
    public Color skyHorizonColor {
        get; set;
    }

    public BirdFlyThroughThingsEffect flyThroughFX {
        get; set;
    }

    public Vector4 ShadowLightingDirection {
        get {
            Vector4 dir = transform.forward;
            if (dir.y > 0) {
                dir = -dir;
            }
            dir.w = QualitySettings.shadowDistance;
            return dir;
        }
    }

    public bool _hookedUpBird;

    /// <summary>
    /// Only x and y change as it turns about z, so z stays 0.75 and w stays 0; the height y swings
    /// about ±0.67, making yValue about ±1.34.
    /// </summary>
    Vector4 _sunVector = new Vector4(0.25f, 0.62f, 0.75f, 0);

    protected void Awake() {
        Instance = this;
        _activeSkybox = Skybox;
        RenderSettings.skybox = _activeSkybox; // have to assign this in awake.

        _intensity = _SunLight.intensity;

        _activeWater = _water[0].material;

        // could be multiple renderers (for LODing) but shares the same material
        activeCloudMat = cloudGroup.GetComponentInChildren<MeshRenderer>().material;
        // Renderer.material returns a per-renderer copy; making that copy every cloud renderer's
        // sharedMaterial means Update's changes reach all of them.
        foreach (var mr in cloudGroup.GetComponentsInChildren<MeshRenderer>()) {
            mr.sharedMaterial = activeCloudMat;
        }

        _trans = transform;
        _dayCount= UnityEngine.Random.Range(0, 20);
        // Starts at a random day and scans forward with wrapping to the first neutral day: with 30
        // days and a start of 28, days 28, 29 and 0 are tried in that order; if none is neutral,
        // the random day stays.
        currentDay = UnityEngine.Random.Range(0, Days.Length);
        for(int i=0; i<Days.Length; i++) {
            int chk = (int)Mathf.Repeat(currentDay + i, Days.Length);
            if(Days[chk] == WeatherType.neutral) {
                currentDay = chk; 
                break;
            }
        }
        currentWeather = GetWeather();
        CurrentSettings = SunsetLighting;
        TargetSettings = DayLighting;

        System.GC.Collect();
        StartCoroutine(DelayAwake());
    }

    void SetRandomDay() {
        currentDay = _dayCount % 12;
    }

    void HookupBird() {
        // Called once, from the first Update after the bird exists.
        flyThroughFX = BirdController.Instance.GetComponent<BirdFlyThroughThingsEffect>();
        _hookedUpBird = true;
    }


    IEnumerator DelayAwake() {
        // wait a few frames for the level's lighting settings to initialize, and then grab those values.
        // no need to do this every frame, tho, right?
        yield return null;
        yield return null;

        // Two frames after Awake, every water object gets the material taken from the first one
        // and is regenerated.
        foreach(var w in _water) {
            w.material = _activeWater;
            w.Generate();
        }

        LightningSound.Generate(MusicController.Instance.gameObject);

        while (SeamlessNetManager.ManagerState == SeamlessNetManager.NetState.WaitingOnConnect) {
            yield return null;
        }
    }





    /// <summary>
    /// Treats both vectors as quaternion components and interpolates them with Quaternion.Slerp.
    /// </summary>
    Vector4 Slerp(Vector4 lhs, Vector4 rhs, float time) {
        Quaternion q_lhs = new Quaternion( lhs.x, lhs.y, lhs.z, lhs.w);
        Quaternion q_rhs = new Quaternion( rhs.x, rhs.y, rhs.z, rhs.w);

        Quaternion q = Quaternion.Slerp(q_lhs, q_rhs, time);
        Vector4 v_out = new Vector4(q.x, q.y, q.z, q.w);
        return v_out;
    }

    Weather GetWeather() {
        // First definition whose type matches today's entry in Days, or the first definition when
        // none match.
        for(int i=0; i<WeatherDefinitons.Length; i++) {
            if (WeatherDefinitons[i]._Type == Days[currentDay]) {
                return WeatherDefinitons[i];
            }
        }
        return WeatherDefinitons[0];
    }

    /// <summary>
    /// Half-second flash: the sound and the curve-driven flash happen only when the weather has
    /// Lightning; flash is reset to 1 at the end either way.
    /// </summary>
    IEnumerator LightningValue() {
        float timer = 0;
        float dur = 0.5f;
        if (currentWeather.Lightning) {
            LightningSound.Play();
        }
        while (timer < dur) {
            timer += Time.deltaTime;
            if (currentWeather.Lightning) {
                flash = LightingCurve.Evaluate(timer / dur) * 1.2f;
            }
            yield return null;
        }
        flash = 1;
    }

    protected void Update() {
        lightningTimer += Time.deltaTime;
        if (lightningTimer>=lightningGoal) {
            // restart
            lightningGoal = UnityEngine.Random.Range(7, 15);
            StartCoroutine(LightningValue());
            lightningTimer = 0;
        }

        if (BirdMovement.Instance == null) return;

        if(!_hookedUpBird) {
            HookupBird();
        }

        caveFog = BirdMovement.Instance.currentLUTCol;
        caveLerp = BirdMovement.Instance.OnCave ? Mathf.Clamp(caveLerp + Time.deltaTime * 0.5f, 0, 1) : Mathf.Clamp(caveLerp - (Time.deltaTime * 0.5f), 0, 1);

        // The step is deltaTime * 180 degrees over the half-cycle length for the sun's side of the
        // horizon: with DayLength 600 at 60 fps, that is 0.005 degrees per frame.
        if (!paused) {
            // 360 degrees around the sky should take ???? seconds
            _sunVector = Quaternion.Euler(0, 0, Time.deltaTime * 180 / (_sunVector.y >= 0 ? DayLength * TimeScale : NightLength * TimeScale)) * _sunVector;
        }
        yValue = _sunVector.y * 2f;

        // TargetSettings still holds last frame's choice here, so night plus a positive height
        // marks the first frame after sunrise; this check must stay above the reassignment below.
        if(yValue > 0) {
            if(TargetSettings == NightLighting) {
                currentDay++;
                _dayCount++;
                if(currentDay >= 30) {
                    SetRandomDay();
                }
                currentWeather = GetWeather();
            }
        }

        TargetSettings = yValue > 0
            ? DayLighting
            : NightLighting;

        // In caves the blend starts from the night preset, elsewhere from sunset.
        if(BirdMovement.Instance.OnCave) {
            CurrentSettings = NightLighting;
        }
        else {
            CurrentSettings = SunsetLighting;
        }

        // fade between the lighting settings
        lightingVal = Mathf.Abs(yValue) * 2f * 3f;

        DayNightScale = Mathf.Lerp(0, 1, (yValue + 1.3f) / 2.6f);

        // Aims the light along -_sunVector, turning toward caveLightingDirection as caveLerp
        // rises.
        _trans.rotation = Quaternion.Lerp(Quaternion.LookRotation(-_sunVector), Quaternion.Euler(caveLightingDirection), caveLerp);

        // Weather override color runs from the weather's sunset color toward its day or night
        // color by lightingVal.
        Color dayNightWeatColor = TargetSettings == DayLighting ? currentWeather.DayColor : currentWeather.NightColor;
        overrideColor = Color.Lerp(currentWeather.SunsetColor, dayNightWeatColor, lightingVal);

        // lerp the core "settings" colors based on how close to day/night we are
        Color skyboxColorTop = Color.Lerp(CurrentSettings.SkyboxSkyColor, !currentWeather.enabled ? TargetSettings.SkyboxSkyColor : overrideColor, lightingVal);
        // Each color goes from preset to target (or to the override when the weather is enabled),
        // then toward the night preset by caveLerp, then is scaled by flash.
        skyboxColorTop = Color.Lerp(skyboxColorTop, NightLighting.SkyboxSkyColor, caveLerp);
        skyboxColorTop *= flash;

        Color horizonColor = Color.Lerp(CurrentSettings.SkyboxHorizonColor, !currentWeather.enabled ? TargetSettings.SkyboxHorizonColor : overrideColor, lightingVal);
        skyHorizonColor = Color.Lerp(horizonColor, NightLighting.SkyboxHorizonColor, caveLerp);
        skyHorizonColor *= flash;

        Color waterBaseColor = Color.Lerp(CurrentSettings.WaterMainColor, !currentWeather.enabled ? TargetSettings.WaterMainColor : overrideColor, lightingVal);
        waterBaseColor = Color.Lerp(waterBaseColor, NightLighting.WaterMainColor, caveLerp);
        waterBaseColor *= flash;

        // Cloud color skips flash; the flash reaches clouds through cloudInt.
        cloudColor = Color.Lerp(CurrentSettings.CloudEmissive, !currentWeather.enabled ? TargetSettings.CloudEmissive : overrideColor, lightingVal);
        cloudColor = Color.Lerp(cloudColor, NightLighting.CloudEmissive, caveLerp);

        float cloudInt = Mathf.Lerp(CurrentSettings.CloudBrightness, TargetSettings.CloudBrightness, lightingVal);
        cloudInt = Mathf.Lerp(cloudInt, NightLighting.CloudBrightness, caveLerp);
        cloudInt *= flash;

        RenderSettings.fogColor = Color.Lerp(skyHorizonColor, caveFog, caveLerp);

        float dayTime = yValue * 3f;  // -1 .. 1

        // adjust sun lighting
        // fade to 0 at "night"
        float lightVal = _intensity * Mathf.Clamp01(-dayTime + 0.05f);
        // The sun uses dayTime + 0.05 and the moon uses -dayTime + 0.05, so both glow in a band
        // around the horizon; the sun is full once yValue passes about 0.32.
        _SunLight.intensity = Mathf.Lerp(_intensity * Mathf.Clamp01(dayTime + 0.05f), 0, caveLerp) * flash;

        // In caves the moon goes to a fixed 0.68 and the sun to zero.
        MoonLight.intensity = Mathf.Lerp(lightVal * 0.7f, 0.68f, caveLerp) * flash;

        // skybox
        float nightVal = NightCurve.Evaluate(1 - DayNightScale);

        // Reads back the shader's own value and moves it toward CloudSize by lightingVal, so it
        // settles over frames instead of jumping.
        float cloudStrength = Mathf.Lerp(_activeSkybox.GetFloat("_CloudStrength"), currentWeather.CloudSize, lightingVal);
        _activeSkybox.SetFloat("_CloudStrength", Mathf.Clamp01(cloudStrength));

        _activeSkybox.SetFloat("_SunIntensity", Mathf.Lerp(_activeSkybox.GetFloat("_SunIntensity"), currentWeather.Sun, lightingVal));
        // 1 at the horizon, about 10 at yValue ±1.3.
        _activeSkybox.SetFloat("_SkyExponent1", Mathf.Abs(yValue * 7) + 1);
        _activeSkybox.SetColor("_SkyColor1", skyboxColorTop);
        _activeSkybox.SetColor("_SkyColor2", skyHorizonColor);
        _activeSkybox.SetVector("_SunVector", _sunVector);
        _activeSkybox.SetFloat("_NightBlend", nightVal);

        _activeSkybox.SetColor("_FogColor", caveFog);
        _activeSkybox.SetFloat("_FogBlend", caveLerp);

        activeCloudMat.SetFloat("_EmValue", cloudInt);
        activeCloudMat.SetFloat("_RimAmt", cloudInt);
        activeCloudMat.SetColor("_Color", cloudColor);
        activeCloudMat.SetVector("_SunVector", Slerp(_sunVector, -_sunVector, lightingVal));
        // Uses the intensities just set, so the flash is included.
        activeCloudMat.SetVector("_SunColor", _SunLight.color * _SunLight.intensity + MoonLight.color * MoonLight.intensity);

        // Takes the horizon color but keeps the effect's own alpha.
        flyThroughFX.FlyThroughs[1].Color = new Color(skyHorizonColor.r, skyHorizonColor.g, skyHorizonColor.b, flyThroughFX.FlyThroughs[1].Color.a);
        Color highWaterColor = Color.Lerp(Color.Lerp(CurrentSettings.HighWaterColor, TargetSettings.HighWaterColor, lightingVal), NightLighting.HighWaterColor, caveLerp);
        highWaterColor *= flash;
        Color fresnel = Color.Lerp(Color.Lerp(CurrentSettings.FresnelColor, TargetSettings.FresnelColor, lightingVal), NightLighting.FresnelColor, caveLerp);
        Color shoreColor = Color.Lerp(Color.Lerp(CurrentSettings.ShoreColor, TargetSettings.ShoreColor, lightingVal), NightLighting.ShoreColor, caveLerp);

        if (_activeWater != null) {
            _activeWater.SetColor("_FresColor", fresnel * flash);
            _activeWater.SetColor("_SpecColor", skyHorizonColor);
            _activeWater.SetColor("_HighColor", highWaterColor);
            _activeWater.SetColor("_DeepColor", waterBaseColor);
            _activeWater.SetColor("_Color", highWaterColor);
            _activeWater.SetFloat("_StarPower", nightVal);
            _activeWater.SetColor("_ShoreColor", shoreColor);
        }

        Shader.SetGlobalColor("_Color", waterBaseColor);
        Shader.SetGlobalColor("_ShoreColor", shoreColor);


        // fog
        fogBlend = Mathf.Lerp(fogBlend, currentWeather.fogMultiplyer, lightingVal);

        // fogBlend eases toward fogMultiplyer each frame; the density blends from the preset
        // toward the weather or target fog.
        float _CurrentFogDensity = Mathf.Lerp(
            CurrentSettings.fogDensity,
            currentWeather.enabled ? currentWeather.fogDensity : TargetSettings.fogDensity,
            lightingVal
        );
        // In caves the density goes to caveFogDensity; the result is scaled by fogBlend.
        RenderSettings.fogDensity = Mathf.Lerp(_CurrentFogDensity, caveFogDensity, caveLerp) * fogBlend;

        RenderSettings.ambientSkyColor = Color.Lerp(Color.Lerp(CurrentSettings.LightingSkyColor, TargetSettings.LightingSkyColor, lightingVal), NightLighting.LightingSkyColor, caveLerp);
        RenderSettings.ambientEquatorColor = Color.Lerp(Color.Lerp(CurrentSettings.LightingEquatorColor, TargetSettings.LightingEquatorColor, lightingVal), NightLighting.LightingEquatorColor, caveLerp);
        RenderSettings.ambientGroundColor = Color.Lerp(Color.Lerp(CurrentSettings.LightingGroundColor, TargetSettings.LightingGroundColor, lightingVal), NightLighting.LightingGroundColor, caveLerp);

        MusicController.Instance.UpdateDayNightVol(_SunLight.intensity, MoonLight.intensity);
    }

    /// <summary>
    /// Hands the sun vector, the day and the day count to the bird; returns false when no
    /// controller exists.
    /// </summary>
    public static bool SyncToLocalPlayer() {
        // this game assumes host is the authority, but allow multiple clients to simulate that same universe.
        // really this is terrible as physics is not deterministic
        if (Instance != null) {
            var syncSunVec = Instance._sunVector;
            BirdMovement.Instance.SetTheTimeOfDay(syncSunVec, Instance.currentDay, _dayCount);
            return true;
        }
        return false;
    }

    public static void SetTimeOfDay(Vector3 sunVec, int day, int dayCount) {
        if (Instance != null) {
            // Accepted only in the first 60 seconds after a level loads; the Vector3 becomes a sun
            // vector with w 0, and the weather is looked up again.
            if (Time.timeSinceLevelLoad < 60) {
                Instance._sunVector = sunVec;
                Instance.currentDay = day;
                _dayCount = dayCount;
                Instance.currentWeather = Instance.GetWeather();
            }
        }
    }

    public static Color GetDayNightColorTint() {
        if(Instance != null) {
            // Color.Lerp clamps the factor again, so the target cloud color is reached once
            // abs(yValue) is 1/3.
            var col = Color.Lerp(Instance.CurrentSettings.CloudEmissive, Instance.TargetSettings.CloudEmissive, Mathf.Clamp01(Mathf.Abs(Instance.yValue)) * 3f);
            return col;
        }
        return Color.white;
    }

    /// <summary>
    /// For about one unscaled second, eases the sun vector toward sunVec while sunVec keeps
    /// advancing at the normal turn rate.
    /// </summary>
    IEnumerator SmoothTimeOfDayCatchup(Vector3 sunVec) {
        float t = 0;
        while(t < 1f) {   //Local to server
            _sunVector = Vector4.Lerp(_sunVector, sunVec, Time.unscaledDeltaTime);
            sunVec = Quaternion.Euler(0, 0, Time.deltaTime * 180 / (sunVec.y >= 0 ? DayLength * TimeScale : NightLength * TimeScale)) * sunVec;
            yield return null;

            t += Time.unscaledDeltaTime;
        }
    }
}
