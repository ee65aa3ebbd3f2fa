// The player prefab: the bird with its controller, movement, audio, effects, camera rig and network views.
using Photon.Pun;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using static Build;

public static class PlayerPrefab {
    /// <summary>
    /// Ground is layer 8 (256) and Water is layer 4 (16). Solid is layers 0, 8 and 11 (2305).
    /// IslandsScene puts its ground boxes on layer 8 and its water on layer 4.
    /// </summary>
    const int Ground = 1 << 8, Water = 1 << 4, Solid = 1 << 0 | Ground | 1 << 11;

    public static GameObject Build() {
        var root = Obj("Player");
        root.layer = 9;
        root.AddComponent<PhotonView>();
        var body = root.AddComponent<Rigidbody>();
        // With gravity off, the physics engine applies no downward pull to the body.
        body.useGravity = false;
        var col = root.AddComponent<SphereCollider>();
        col.radius = 0.6f;
        var cont = root.AddComponent<BirdController>();
        var move = root.AddComponent<BirdMovement>();
        var audio = root.AddComponent<BirdAudio>();
        var flyThrough = root.AddComponent<BirdFlyThroughThingsEffect>();
        var dgtt = root.AddComponent<DontGoThroughThings>();
        var waves = root.AddComponent<WaveSampler>();
        // _compute is private, so it is set through Build.Set, which throws if the name matches no
        // field.
        Set(waves, "_compute", new ComputeShader { name = "WaveSampler" });

        // Effects made by this helper keep the default layer, because Obj sets no layer.
        ParticleSystem Particles(string name, Transform parent, Vector3 at = default(Vector3)) {
            return Obj<ParticleSystem>(name, parent, at);
        }

        // The model: birdTrans turns for banking and tricks; the animated skeleton under it has the second PhotonView.
        // The chest bone is turned about 180 degrees on z by BirdMovement, so the left wing hangs off its +x.
        var birdTrans = Obj("Bird", root.transform).transform;
        var model = Obj("Model", birdTrans);
        var animator = model.AddComponent<Animator>();
        model.AddComponent<PhotonView>();
        var anim = model.AddComponent<AnimSound>();
        var mesh = Obj<SkinnedMeshRenderer>("Body", model.transform);
        mesh.sharedMaterial = new Material(Shader.Find("Custom/Bird")) { color = new Color(0.9f, 0.45f, 0.3f) };
        var chest = Obj("Chest", model.transform, new Vector3(0, -0.1f, 0.2f)).transform;
        var fish = Obj<MeshRenderer>("Fish", model.transform, new Vector3(0, 0, 0.7f));
        fish.sharedMaterial = new Material(Shader.Find("Custom/Fish"));
        fish.enabled = false;
        Transform[] Wing(string side, float x) {
            var bones = new Transform[3];
            Transform parent = chest;
            // Each bone is a child of the one before it and sits 0.4 further out along x, so the
            // wing tips end 1.2 from the chest on each side.
            for (int i = 0; i < 3; i++) parent = bones[i] = Obj("Wing_" + side + (i + 1), parent, new Vector3(x, 0, 0)).transform;
            return bones;
        }
        move.WingsLeft = Wing("L", 0.4f);
        move.WingsRight = Wing("R", -0.4f);
        // This loop runs after the wings are built, so everything made up to here, wings included,
        // goes on layer 9. Objects added later keep layer 0: the trails, perch point, poop spawn,
        // roll path, camera rig and particle effects.
        foreach (Transform t in root.GetComponentsInChildren<Transform>(true)) t.gameObject.layer = 9;
        move.trails = new[] { Particles("Trail L", move.WingsLeft[2]), Particles("Trail R", move.WingsRight[2]) };
        move.trailOffsets = new[] { new Vector3(-1.2f, 0, 0), new Vector3(1.2f, 0, 0) };
        move.TweetFX = Particles("TweetFX", model.transform, new Vector3(0, 0.2f, 0.6f));
        move.BirdChestNode = chest;
        move.PerchPoint = Obj("PerchPoint", birdTrans, new Vector3(0, -0.5f, 0)).transform;
        cont.PoopSpawn = Obj("PoopSpawn", root.transform, new Vector3(0, -0.2f, -0.6f)).transform;

        // An Immelmann half loop, in LeanTween's point order (start, end control, start control, end).
        var roll = move.RollPath = Obj<LeanTweenPath>("RollPath", root.transform);
        // The path rises 10 from start to end and bulges 7 forward between them.
        roll.points = new[] { Vector3.zero, new Vector3(0, 10, 7), new Vector3(0, 0, 7), new Vector3(0, 10, 0) };

        // The camera rig looks at the bird from the front on the title screen; MainMenu moves it to followOffset.
        var rig = Obj("Camera Rig", root.transform, new Vector3(1.5f, 0.6f, 5f));
        // A yaw of 200 turns the rig to face back along -z, 20 degrees off straight, towards the
        // bird it sits in front of. The MainCamera tag lets Camera.main find this camera.
        rig.transform.localRotation = Quaternion.Euler(5, 200, 0);
        rig.tag = "MainCamera";
        var cam = rig.AddComponent<Camera>();
        cam.fieldOfView = 65;
        cam.farClipPlane = 20000;
        rig.AddComponent<AudioListener>();
        var follow = rig.AddComponent<FollowCamera>();
        var trailCam = Obj<Camera>("Trail Camera", rig.transform);
        trailCam.enabled = false;

        // Every group and snapshot made below points at this one mixer.
        var mixer = new AudioMixer { name = "Master" };
        AudioMixerGroup Group(string name) { return new AudioMixerGroup { name = name, audioMixer = mixer }; }
        var sfx = Group("SFX");
        // The same three settings assets go to both the controller and the follow camera, so both
        // read one shared set of values.
        var inputs = ScriptableObject.CreateInstance<InputValues>();
        var keys = ScriptableObject.CreateInstance<InputValues>();
        var globals = ScriptableObject.CreateInstance<GlobalValues>();

        cont.UIGroup = UIGroup();
        cont.PoopPrefab = Poop();
        cont._birdMovement = move;
        cont._rigidbody = body;
        cont.animsSounds = anim;
        cont._Audio = audio;
        cont.flyThroughFX = flyThrough;
        cont.controllerSettings = inputs;
        cont.keyboardSettings = keys;
        cont.globalValues = globals;

        move.Attributes = new BirdMovement.BirdAttributes();
        move.Rigidbody = body;
        move._Animator = animator;
        move.birdTrans = birdTrans;
        move._Camera = cam;
        move._cont = cont;
        move._Audio = audio;
        move.WaterSampler = waves;
        move.MyCollider = col;
        move.PerchLandCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.6f, 1.15f), new Keyframe(1, 1));
        move.SprayMask = Ground | Water;
        move.WaterMask = Water;
        move.PerchMask = Solid;
        move.AbortMask = Solid;
        move.particleTestMask = Ground;
        move.SprayAmt = 1;
        move.WaterSpray = Particles("WaterSpray", root.transform);
        move.DiveWater = Particles("DiveWater", root.transform);
        move.DiveSplash = Particles("DiveSplash", root.transform);
        move.CloudSpray = Particles("CloudSpray", root.transform);
        move.WindParticleSystem = Particles("Wind", root.transform, new Vector3(0, 0, 3));
        move.WindBurstFX = Particles("WindBurst", root.transform);
        move.FoodParticle = Particles("FoodParticle", root.transform);
        // Movement and the follow camera hold the same dust and cloud effects, placed 20 and 60
        // ahead of the camera.
        move.DustParticle = follow.DustParticle = Particles("Dust", rig.transform, new Vector3(0, 0, 20));
        move.CloudParticle = follow.CloudParticle = Particles("Clouds", rig.transform, new Vector3(0, 0, 60));
        // Fills the array BirdMovement already holds: each index gets one area, whose biome is
        // that index cast to the enum.
        for (int i = 0; i < move.Zones.Length; i++) move.Zones[i] = new BirdMovement.WorldArea { _BiomeType = (BirdMovement.Biome)i };
        Color[] skim = { new Color(0.9f, 0.8f, 0.6f), new Color(0.5f, 0.8f, 0.4f), new Color(0.7f, 0.7f, 0.7f), Color.white, new Color(0.6f, 0.8f, 1f), new Color(0.6f, 0.45f, 0.3f) };
        move.Surfaces = new BirdMovement.SurfaceType[skim.Length];
        // Surface i gets colour skim[i], the AudioContext value i, and its own half-second silent
        // collision clip named after that value.
        for (int i = 0; i < skim.Length; i++) {
            var type = (BirdMovement.SurfaceType.AudioContext)i;
            move.Surfaces[i] = new BirdMovement.SurfaceType { type = type, color = skim[i], CollisionSound = Sfx("Hit " + type, 0.5f) };
        }
        move.rends = new Renderer[] { mesh };
        move.Fish = fish;
        move.WaterHeightSampler = new Texture2D(64, 64) { name = "WaterHeight" };

        audio.rb = body;
        audio.bird = move;
        audio.MasterMixer = mixer;
        audio.genericSnap = new AudioMixerSnapshot { name = "Generic", audioMixer = mixer };
        audio.waterSnap = new AudioMixerSnapshot { name = "Underwater", audioMixer = mixer };
        audio.CollisionMixer = Group("Collisions");
        audio.maxSpeed = 100;
        audio.WaterSkim = Sfx("WaterSkim", 4, true);
        audio.GroundSkim = Sfx("GroundSkim", 4, true);
        audio.Dive = Sfx("Dive", 4, true);
        audio.WaterDiveLoop = Sfx("WaterDiveLoop", 4, true);
        audio.BoostSound = Sfx("Boost", 1);
        audio.FruitSound = Sfx("Fruit", 1);
        audio.RuneSound = Sfx("Rune", 2);
        audio.TeleporterSound = Sfx("Teleporter", 2);
        audio.WaterDiveSound = Sfx("WaterDive", 1);
        audio.PoopSound = Sfx("Poop", 0.5f);
        audio.EatFishSound = Sfx("EatFish", 1);
        audio.TweetSound = Sfx("Tweet", 0.6f);
        audio.SpinSound = Sfx("Spin", 0.8f);
        // Seven containers are routed to the SFX group. Fruit, Rune, Teleporter, WaterDive, Poop
        // and EatFish are left without a group assigned.
        foreach (var s in new[] { audio.WaterSkim, audio.GroundSkim, audio.Dive, audio.WaterDiveLoop, audio.BoostSound, audio.TweetSound, audio.SpinSound }) s.group = sfx;
        // AudioZones[0] is the ocean: its top height is how far down the bird looks for water; the last, of no biome, plays where no biome is.
        var zones = new[] { BirdAudio.AudioZone.Biome.ocean, BirdAudio.AudioZone.Biome.cave, BirdAudio.AudioZone.Biome.river, BirdAudio.AudioZone.Biome.beach,
            BirdAudio.AudioZone.Biome.bay, BirdAudio.AudioZone.Biome.snow, BirdAudio.AudioZone.Biome.mountains, BirdAudio.AudioZone.Biome.none };
        // Snow and mountains count as high and use heights 250 to 2000; every other zone uses -20
        // to 40. Only the high zones and the ocean are positional, and every zone has a fade
        // distance of 50.
        audio.AudioZones = new BirdAudio.AudioZone[zones.Length];
        for (int i = 0; i < zones.Length; i++) {
            var b = zones[i];
            bool high = b == BirdAudio.AudioZone.Biome.snow || b == BirdAudio.AudioZone.Biome.mountains;
            audio.AudioZones[i] = new BirdAudio.AudioZone {
                Name = b.ToString(), _BiomeType = b, Sound = Sfx("Ambience " + b, 20, true),
                positional = high || b == BirdAudio.AudioZone.Biome.ocean,
                MinMaxHeight = high ? new Vector2(250, 2000) : new Vector2(-20, 40), FadeDistance = 50
            };
        }

        anim.bird = move;
        anim.mixer = sfx;
        anim.FlapSoundEffect = new AnimSound.SoundEffect { Clips = new[] { Clip("Flap 1", 0.4f), Clip("Flap 2", 0.4f) } };

        flyThrough._birdMovement = move;
        flyThrough._Audio = audio;
        flyThrough.FollowCam = follow;
        flyThrough.mixer = Group("FlyThrough");
        // Each fly-through plays one entry clip and a four-second loop, shakes the screen by 5,
        // and is affected by day and night. The two tags match IslandsScene's volumes, and the
        // cloud entry reuses CloudSpray instead of a new effect.
        BirdFlyThroughThingsEffect.ThingsThatYouFlyThrough Through(string tag, ParticleSystem effect, Color color) {
            return new BirdFlyThroughThingsEffect.ThingsThatYouFlyThrough {
                TagName = tag, effect = effect, Color = color, CollisionNoise = new[] { Clip(tag + " Enter", 1) },
                CollisionLoop = Clip(tag + " Loop", 4), DayNightAffected = true, UseParticle = true, ScreenShakeSize = 5
            };
        }
        flyThrough.FlyThroughs = new[] {
            Through("Water", Particles("Bubbles", root.transform), new Color(0.2f, 0.5f, 0.7f)),
            Through("Cloud", move.CloudSpray, Color.white)
        };

        dgtt._myRigidbody = body;
        dgtt.bird = move;
        dgtt.col = col;
        dgtt.layerMask = Solid;

        follow.followObject = move;
        follow.followTrans = root.transform;
        follow.myTrans = rig.transform;
        follow.followRigid = body;
        follow._controller = cont;
        follow.controllerSettings = inputs;
        follow.keyboardSettings = keys;
        follow.globalValues = globals;
        follow.followOffset = new Vector3(0, 1.2f, -5f);
        follow._camera = cam;
        follow._TrailCam = trailCam;
        follow.VRPoint = Obj("VRPoint", root.transform).transform;
        // The field is a private LayerMask, so the int mask Solid | Water (2321) is cast first;
        // FieldInfo.SetValue would reject a boxed int for a LayerMask field.
        Set(follow, "_raycastLayers", (LayerMask)(Solid | Water));
        // Fills the existing array: index 10 gets 600 and every other index gets 0. Layer 10 holds
        // IslandsScene's cloud and water volumes.
        for (int i = 0; i < follow.layerDistances.Length; i++) follow.layerDistances[i] = i == 10 ? 600 : 0;
        return root;
    }

    // The flight HUD BirdController instantiates: its modules stay hidden until PlayerUIManager brings them up.
    static GameObject UIGroup() {
        var ui = Obj("UIGroup");
        ui.AddComponent<Canvas>();
        ui.AddComponent<CanvasScaler>();
        var hud = ui.AddComponent<PlayerUIManager>();
        // Each module starts inactive. The notification label sits directly under the canvas,
        // outside every module, so hiding the modules does not hide it.
        GameObject Module(string name) {
            var m = Obj(name, ui.transform);
            m.SetActive(false);
            return m;
        }
        hud.mainModule = Module("Main");
        hud.horizonModule = Module("Horizon");
        hud.healthModule = Module("Health");
        hud.boostModule = Module("Boost");
        hud.speedLabel = Text("Speed", hud.mainModule.transform);
        hud.altitudeLabel = Text("Altitude", hud.mainModule.transform);
        hud.basesLabel = Text("Bases", hud.mainModule.transform);
        hud.healthMeter = Obj<Image>("HealthMeter", hud.healthModule.transform);
        hud.boostMeter = Obj<Image>("BoostMeter", hud.boostModule.transform);
        hud.notificationLabel = Text("Notification", ui.transform);
        return ui;
    }

    /// <summary>
    /// An empty mesh on a body with a rigidbody; the body keeps the default gravity setting, unlike
    /// the player's.
    /// </summary>
    static GameObject Poop() {
        var poop = Obj("Poop");
        poop.AddComponent<MeshFilter>().sharedMesh = new Mesh { name = "Poop" };
        poop.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Custom/Poop"));
        poop.AddComponent<Rigidbody>();
        return poop;
    }
}
