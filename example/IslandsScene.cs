// "Islands": the world's managers, sky and water, ground, and one of each world prop, laid out along the bird's
// straight flight from the spawn point (0, 60, 0) towards +Z.
using LPWAsset;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Rendering.PostProcessing;
using static Build;

public static class IslandsScene {
    /// <summary>
    /// The flight height: the spawn point, every prop trigger, the updraft and the biome zones are
    /// centred at this y.
    /// </summary>
    const float H = 60f;

    public static void Build() {
        Obj<GameLoader>("GameLoader");
        Obj<SpawnManager>("SpawnManager");
        Obj<SpawnPoint>("SpawnPoint", null, new Vector3(0f, H, 0f));
        Obj<MusicController>("MusicController");
        Sky();
        Managers();
        World();
        Props();
    }

    /// <summary>
    /// Returns a new object with a box collider of the given size on the given layer. The collider
    /// is solid unless trigger is set, and the tag is changed only when one is given.
    /// </summary>
    static GameObject Box(string name, Vector3 position, Vector3 size, int layer = 0, bool trigger = false, string tag = null) {
        var go = Obj(name, null, position);
        go.layer = layer;
        if (tag != null) go.tag = tag;
        var box = go.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = trigger;
        return go;
    }

    /// <summary>
    /// Makes a trigger cube centred on the flight line at distance z, so the bird flying straight
    /// from the spawn passes through it.
    /// </summary>
    static GameObject Trigger(string name, float z, float size = 8f) {
        return Box(name, new Vector3(0f, H, z), Vector3.one * size, 0, true);
    }

    static Material Mat(string shader) {
        return new Material(Shader.Find(shader)) { name = shader };
    }

    static MeshRenderer Rend(GameObject go, string shader) {
        go.AddComponent<MeshFilter>();
        var rend = go.AddComponent<MeshRenderer>();
        rend.sharedMaterial = Mat(shader);
        return rend;
    }

    static ParticleSystem Particles(string name, Transform parent) {
        return Obj<ParticleSystem>(name, parent);
    }

    /// <summary>
    /// Makes an 8 by 8 texture of one colour; pixel i is at column i % 8 and row i / 8.
    /// </summary>
    static Texture2D Tex(Color color) {
        var tex = new Texture2D(8, 8);
        for (int i = 0; i < 64; i++) tex.SetPixel(i % 8, i / 8, color);
        return tex;
    }

    /// <summary>
    /// Ground lighting is the horizon colour at half strength, high water is 1.2 times the water
    /// colour, and cloud emission is halfway between the horizon colour and white.
    /// </summary>
    static DayNightController.LightInfo Lighting(Color sky, Color horizon, Color water, float clouds) {
        return new DayNightController.LightInfo {
            SkyboxSkyColor = sky, SkyboxHorizonColor = horizon,
            LightingSkyColor = sky, LightingEquatorColor = horizon, LightingGroundColor = horizon * 0.5f,
            HighWaterColor = water * 1.2f, WaterMainColor = water, FresnelColor = horizon, ShoreColor = Color.white,
            ParticleColour = Color.white, CloudEmissive = Color.Lerp(horizon, Color.white, 0.5f), CloudBrightness = clouds
        };
    }

    static void Sky() {
        var sky = Obj<DayNightController>("DayNightController");
        // The sun and moon are children of this object, so they take its tilt.
        sky.transform.rotation = Quaternion.Euler(50f, -30f, 0f);
        sky._SunLight = Obj<Light>("Sun", sky.transform);
        sky._SunLight.color = new Color(1f, 0.95f, 0.85f);
        sky.MoonLight = Obj<Light>("Moon", sky.transform);
        sky.MoonLight.intensity = 0.5f;
        sky.MoonLight.color = new Color(0.6f, 0.7f, 1f);
        sky.NightCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));
        sky.LightingCurve = new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(0.1f, 4f), new Keyframe(0.3f, 1.5f), new Keyframe(0.5f, 3f), new Keyframe(1f, 1f));
        sky.LightningSound = Sfx("Thunder", 3f);
        // Makes one weather definition per enum value, in the order GetValues returns them. Rainy
        // and lightning count as stormy, and only stormy, overcast and foggy weather is enabled.
        // Fog density is 0.002 for foggy and 0.0004 otherwise. Cloud size is 0.6 for clear, 1.3
        // for stormy and 1 otherwise. The Days table after the loop casts numbers to types, with
        // the rules checked in order: day 6 gives 5, day 4 gives 2, day 2 gives 1 + 2 = 3, day 8
        // gives 4, day 34 gives 5 before its d % 5 rule is reached, and every other day gives 0.
        var types = (DayNightController.WeatherType[])System.Enum.GetValues(typeof(DayNightController.WeatherType));
        sky.WeatherDefinitons = new DayNightController.Weather[types.Length];
        for (int i = 0; i < types.Length; i++) {
            var type = types[i];
            bool stormy = type == DayNightController.WeatherType.rainy || type == DayNightController.WeatherType.lightning;
            sky.WeatherDefinitons[i] = new DayNightController.Weather {
                name = type.ToString(), _Type = type,
                enabled = stormy || type == DayNightController.WeatherType.overcast || type == DayNightController.WeatherType.foggy,
                DayColor = new Color(0.6f, 0.65f, 0.7f), SunsetColor = new Color(0.7f, 0.5f, 0.45f), NightColor = new Color(0.1f, 0.1f, 0.2f),
                Rain = stormy, Lightning = type == DayNightController.WeatherType.lightning,
                fogDensity = type == DayNightController.WeatherType.foggy ? 0.002f : 0.0004f,
                fogMultiplyer = type == DayNightController.WeatherType.foggy ? 3f : 1f,
                CloudSize = type == DayNightController.WeatherType.clear ? 0.6f : stormy ? 1.3f : 1f,
                Sun = stormy ? 0.5f : 2f
            };
        }
        // a month of weather: mostly fair days, a storm each week
        for (int d = 0; d < sky.Days.Length; d++)
            sky.Days[d] = (DayNightController.WeatherType)(d % 7 == 6 ? 5 : d % 5 == 4 ? 2 : d % 3 == 2 ? 1 + d % 5 : 0);
        sky.DayLighting = Lighting(new Color(0.35f, 0.6f, 0.95f), new Color(0.75f, 0.85f, 0.95f), new Color(0.1f, 0.45f, 0.6f), 1f);
        sky.NightLighting = Lighting(new Color(0.02f, 0.03f, 0.1f), new Color(0.08f, 0.1f, 0.2f), new Color(0.02f, 0.05f, 0.12f), 0.3f);
        sky.SunsetLighting = Lighting(new Color(0.45f, 0.35f, 0.6f), new Color(0.95f, 0.55f, 0.35f), new Color(0.2f, 0.3f, 0.45f), 0.8f);
        sky.Skybox = Mat("Custom/Skybox");
        sky.CaveFogTexture = Tex(new Color(0.15f, 0.2f, 0.25f));

        // the cloud group is one cloud across the flight line: the bird flies through it
        sky.cloudGroup = Obj("Clouds").transform;
        // The cloud sits at z 560, past the perch. Its volume is on layer 10 and tagged "Cloud",
        // the tag PlayerPrefab's fly-through list looks for.
        var cloud = Obj<CloudScalor>("Cloud", sky.cloudGroup, new Vector3(0f, H, 560f)).gameObject;
        Rend(cloud, "Custom/Clouds");
        var puff = Box("Cloud Volume", Vector3.zero, new Vector3(40f, 20f, 30f), 10, true, "Cloud");
        puff.transform.SetParent(cloud.transform, false);

        // the sea: one stretch of water under the flight line, deep enough to dive into
        var water = Obj<LowPolyWaterScript>("Water", null, new Vector3(0f, 0f, 900f));
        // At scale 10, the 20 by 60 surface collider covers 200 by 600 in the world: x -100 to 100
        // and z 600 to 1200. Layer 4 is the bit in the player's Water mask.
        water.transform.localScale = new Vector3(10f, 1f, 10f);
        water.sizeX = 20;
        water.sizeZ = 60;
        water.material = Mat("Custom/LowPolyWater");
        Rend(water.gameObject, "Custom/LowPolyWater").sharedMaterial = water.material;
        water.gameObject.AddComponent<WaterGen>();
        water.gameObject.layer = 4;
        var surface = water.gameObject.AddComponent<BoxCollider>();
        surface.size = new Vector3(20f, 0.1f, 60f);
        surface.center = new Vector3(0f, -0.05f, 0f);
        surface.isTrigger = true;
        // The volume spans y -49 to -1 under the surface and covers the same 200 by 600 area. Its
        // "Water" tag matches PlayerPrefab's fly-through list.
        Box("Water Volume", new Vector3(0f, -25f, 900f), new Vector3(200f, 48f, 600f), 10, true, "Water");
        sky._water = new[] { water };
    }

    static void Managers() {
        Obj<DistanceCullManager>("DistanceCullManager");

        var fly = Obj<FlyCameraManager>("FlyCameraManager");
        fly.SpawnDestroyKey = KeyCode.F1;
        fly.SpawnMomentumKey = KeyCode.F2;
        fly.SetSpawnKey = KeyCode.F3;
        fly.RespawnKey = KeyCode.F4;
        fly.Logo = Obj("Logo", fly.transform);
        // The fly camera goes to Host.Prefab as a builder function, not as an object in the scene.
        // PinableLayers holds layers 0 and 8, the value 257.
        fly.FlyCameraPrefab = Host.Prefab(() => {
            var cam = Obj<Camera>("FlyCamera");
            cam.gameObject.AddComponent<AudioListener>();
            var flyCam = cam.gameObject.AddComponent<FlyCamera>();
            flyCam.HorPanSpeed = 90f;
            flyCam.VerPanspeed = 60f;
            flyCam.MoveSpeed = 50f;
            flyCam.PinableLayers = 1 << 0 | 1 << 8;
            flyCam.PinPoint = Obj("PinPoint", cam.transform);
            flyCam.PinPoint.SetActive(false);
            return cam.gameObject;
        });

        Obj<Screenshots>("Screenshots");
        Obj<Camera>("Water Camera").gameObject.AddComponent<RenderOrderController>();
        // Set reaches private serialized fields. It throws MissingFieldException when the name
        // matches no field on the type or any of its base types.
        Set(Obj<InstancedRenderer>("InstancedRenderer"), "_cullingShader", new ComputeShader { name = "BatchCulling" });
        var hiZ = Obj<Camera>("HiZ Camera").gameObject.AddComponent<HiZGeneration>();
        Set(hiZ, "_generateBufferShader", Shader.Find("Hidden/HiZGeneration"));

        var profile = ScriptableObject.CreateInstance<PostProcessProfile>();
        profile.settings.Add(ScriptableObject.CreateInstance<ColorGrading>());
        Obj<PostProcessVolume>("PostProcessVolume").profile = profile;
    }

    static void World() {
        // ground under the start and after the sea, the sea bed below the water, a perch post and a wall far ahead
        Box("Ground", new Vector3(0f, -50f, -701f), new Vector3(4000f, 100f, 2598f), 8);
        // Every ground box is 100 thick. Ground and Ground Far have their tops at y 0, and the sea
        // bed has its top at y -50. Ground spans z -2000 to 598 and Ground Far z 1202 to 3100,
        // with the sea bed's z 600 to 1200 between them. The perch rises from 0 to 52, below the
        // flight height. The wall fills y 0 to 300 and x -300 to 300 at z 1600. All of these boxes
        // are on layer 8, the player's Ground mask.
        Box("Sea Bed", new Vector3(0f, -100f, 900f), new Vector3(4000f, 100f, 600f), 8);
        Box("Ground Far", new Vector3(0f, -50f, 2151f), new Vector3(4000f, 100f, 1898f), 8);
        Box("Perch", new Vector3(0f, 26f, 480f), new Vector3(6f, 52f, 6f), 8);
        Box("Wall", new Vector3(0f, 150f, 1600f), new Vector3(600f, 300f, 20f), 8);
    }

    static void Props() {
        // Props come every 80 along the line from z 80 to z 400: fruit, rune, wind chime, campfire
        // and crystal.
        var fruit = Trigger("Fruit", 80f, 6f).AddComponent<FruitPickup>();
        fruit.rend = Rend(fruit.gameObject, "Custom/Fruit");
        fruit._par = Particles("Eat FX", fruit.transform);
        fruit._spawnPar = Particles("Spawn FX", fruit.transform);

        Rune(Trigger("Rune", 160f, 10f));

        var chime = Trigger("Wind Chime", 240f, 6f);
        var chimeBody = chime.AddComponent<Rigidbody>();
        // Being kinematic, the chime's body is not moved by physics forces.
        chimeBody.isKinematic = true;
        var windChime = chime.AddComponent<WindChime>();
        windChime._body = chimeBody;
        windChime.ChimeSound = Sfx("Chime", 2f);
        windChime.Par = Particles("Chime FX", chime.transform);

        var fire = Trigger("Campfire", 320f).AddComponent<WiskFX>();
        fire.fireIgnitionClip = new[] { Clip("Ignite A", 1.5f), Clip("Ignite B", 1.5f) };
        fire.fireLoopClip = Clip("Fire Loop", 4f);
        fire.par = Particles("Fire FX", fire.transform);
        fire.Coals = Rend(Obj("Coals", fire.transform), "Custom/Coals");
        fire.l = Obj<Light>("Fire Light", fire.transform);
        fire.light = new Color(1f, 0.5f, 0.2f);

        var crystal = Trigger("Crystal", 400f).AddComponent<CrystalPing>();
        crystal._l = Obj<Light>("Crystal Light", crystal.transform);
        crystal.LUT = Tex(new Color(0.5f, 0.8f, 1f));
        crystal.sfx = new[] { Clip("Ping A", 2f), Clip("Ping B", 2f) };
        crystal.BrightnessCurve = new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(1f, 0f));

        // The updraft spans y 30 to 90 at z 1280, and the geyser sits below it at y 0.
        Box("Updraft", new Vector3(0f, H, 1280f), new Vector3(20f, 60f, 20f), 0, true).AddComponent<JankUpdraft>().UpdraftForce = 40f;
        var geyser = Obj<Guiser>("Geyser", null, new Vector3(0f, 0f, 1280f));
        geyser.Par = Particles("Eruption FX", geyser.transform);
        geyser.Erruption = Sfx("Eruption", 3f);

        Obj<SandPillarSound>("Sand Pillar", null, new Vector3(40f, 0f, 1320f)).sandLoopClip = Clip("Sand Loop", 4f);
        var ambient = Obj<AmbientSound>("Waves", null, new Vector3(-40f, 0f, 600f));
        ambient.Source = ambient.gameObject.AddComponent<AudioSource>();
        ambient.Source.clip = Clip("Waves Loop", 6f);
        ambient.Source.loop = true;
        ambient.Source.playOnAwake = false;
        Rend(Obj<Bobbing>("Buoy", null, new Vector3(30f, 0f, 700f)).gameObject, "Custom/Buoy");

        // a zone per biome over the sea, 80 apart; the cave one holds a cave light
        var biomes = (BiomeTriggers.Biome[])System.Enum.GetValues(typeof(BiomeTriggers.Biome));
        // Zone i is centred at z 640 + 80i and is 40 deep. With n biomes the zones cover z 620 to
        // 620 + 80n, with 40-unit gaps between them. Each zone spans y 30 to 90 and x -50 to 50.
        for (int i = 0; i < biomes.Length; i++) {
            var zone = Box("Biome " + biomes[i], new Vector3(0f, H, 640f + 80f * i), new Vector3(100f, 60f, 40f), 0, true);
            zone.AddComponent<BiomeTriggers>()._BiomeType = biomes[i];
        }
        // The cave light sits at z 640, over the first zone's centre, at y 100, above that zone's
        // top at 90.
        Obj<Light>("Cave Light", null, new Vector3(0f, H + 40f, 640f)).gameObject.AddComponent<CaveLight>();

        // after the updraft (the bird rises) three tall endings: the wall straight ahead, the turn-back zone to the
        // left of the line and the teleporter to its right
        Box("Turn Back", new Vector3(-40f, 101f, 1480f), new Vector3(40f, 198f, 10f), 0, true).AddComponent<TurnBirdTrigger>();
        // Both endings run from y 2 to y 200. Turn-back spans x -60 to -20 and the teleporter x 25
        // to 55, so the line at x 0 passes between them on to the wall. The teleport target is at
        // (0, 250, -300), above and behind the spawn.
        var teleporter = Box("Teleporter", new Vector3(40f, 101f, 1480f), new Vector3(30f, 198f, 8f), 0, true).AddComponent<Teleporter>();
        teleporter.rend = Obj<SkinnedMeshRenderer>("Portal", teleporter.transform);
        teleporter.rend.sharedMaterial = Mat("Custom/Portal");
        teleporter.TeleportTarget = Obj("Teleport Target", null, new Vector3(0f, 250f, -300f)).transform;
    }

    static void Rune(GameObject rune) {
        var trigger = rune.AddComponent<MusicTrigger>();
        trigger.musicClip = Clip("Rune Song", 12f);
        trigger.musicMixer = new AudioMixerGroup { name = "Music" };
        trigger.GlowColor = new Color(0.4f, 0.9f, 1f);
        trigger._ActiveGlow = Rend(Obj("Glyph", rune.transform), "Custom/RuneGlow");
        trigger.ruinAnimator = Obj<Animator>("Ruin", rune.transform);
        trigger.TriggerFX = Host.Prefab(() => Particles("Rune Trigger FX", null).gameObject);
        // The glow effect is an empty root object with two particle systems as children.
        trigger.GlowEffect = Host.Prefab(() => {
            var glow = Obj("Rune Glow FX");
            Particles("Sparks", glow.transform);
            Particles("Motes", glow.transform);
            return glow;
        });
        // The ring's spinner turns a child, "Ring Stones", at speed 30; the windmill's spinner
        // turns its own object instead.
        var ring = Obj("Ring", rune.transform);
        trigger._ring = ring.AddComponent<Spinner>();
        trigger._ring.ObjectGroups = new[] { new Spinner.RotationInfo { Objects_Rigid = Obj("Ring Stones", ring.transform).transform, speed = 30f } };
    }
}
