// The world along the flight line: fruit, rune, props, biomes, day and night, fly camera, screenshots, Discord.
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class WorldTests {
    /// <summary>
    /// Returns the first live object of the type, or null when there is none, which the fly camera
    /// checks rely on.
    /// </summary>
    static T Find<T>() where T : Object => Object.FindObjectOfType<T>();
    static float Z => Play.Bird.transform.position.z;

    // From the title into flight, accelerating along the line (+Z).
    static void Line() {
        Play.Start();
        Play.Fly();
        Play.Run("hold LeftShift");
    }

    /// <summary>
    /// Runs frames until the condition holds, then checks it once more, so a timeout fails with the
    /// label as the message.
    /// </summary>
    static void Reacts(Func<bool> reacted, string what, int frames = 900) {
        Play.Until(reacted, frames);
        Assert.True(reacted(), what);
    }

    [Fact]
    public void FruitIsEatenForFoodAndComesBackAfterItsTime() => Fresh.Run(() => {
        Line();
        FruitPickup fruit = Find<FruitPickup>();
        // A lifetime of 3 lets the regrowth fall inside the test's frame budget.
        fruit.lifeTime = 3f;
        Reacts(() => fruit.eaten, "eaten");
        Assert.Equal(1, BirdController.foodCount);
        Assert.Equal(Vector3.zero, fruit.transform.localScale);
        // After 150 more frames the fruit is still eaten, and after another 60 it is back at full
        // scale; the food count stays 1, so regrowth adds no food.
        Play.Run("frames 150");
        Assert.True(fruit.eaten);
        Play.Run("frames 60");
        Assert.False(fruit.eaten);
        Assert.Equal(Vector3.one, fruit.transform.localScale);
        Assert.Equal(1, BirdController.foodCount);
    });

    [Fact]
    public void RunePlaysItsSongThroughTheMusicController() => Fresh.Run(() => {
        Line();
        MusicTrigger rune = Find<MusicTrigger>();
        Reacts(() => MusicController.Instance.musicPlaying, "music on");
        // The music controller must start first while the rune is still silent; then the rune's
        // own source plays its clip within 140 frames.
        Assert.False(rune.musicSource.isPlaying);
        Reacts(() => rune.musicSource.isPlaying, "song", 140);
        Assert.Equal(rune.musicClip, rune.musicSource.clip);
    });

    [Fact]
    public void PropsReactToTheBird() => Fresh.Run(() => {
        Line();
        WindChime chime = Find<WindChime>();
        Reacts(() => chime.ChimeSound.source.isPlaying, "chime");
        WiskFX fire = Find<WiskFX>();
        Reacts(() => fire.currentTime > 0f && fire.l.intensity > 0f, "campfire");
        Play.Run("frames 30"); // the coals fade with the fire's light
        // The coals' property block and its value table are private, so reflection reads the
        // emissive colour that was last set on them.
        object coals = typeof(Renderer).GetField("_block", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(fire.Coals);
        var values = (IDictionary)coals.GetType().GetField("_values", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(coals);
        // The fire's colour must have moved off its base colour, and the coals must carry exactly
        // that colour.
        Assert.True(fire.l.color != fire.light && (Color)values[Shader.PropertyToID("_EmissiveColor")] == fire.l.color, "coals fade");
        CrystalPing crystal = Find<CrystalPing>();
        Reacts(() => crystal.locked && crystal.GetComponent<AudioSource>().isPlaying, "crystal");
        // Each of the seven biome zones, by enum index 0 to 6, must count the bird inside it at
        // some point on the flight.
        for (int i = 0; i < 7; i++) {
            int n = i;
            Reacts(() => Play.Bird.Zones[n].activeAreas > 0, ((BiomeTriggers.Biome)n).ToString());
        }
        // The updraft gets 1500 frames, and the geyser's particles must be playing once the bird
        // is above 65.
        Reacts(() => Play.Bird.transform.position.y > 65f, "updraft", 1500);
        Assert.True(Find<Guiser>().Par.isPlaying, "geyser");
        Play.Run("hold D", "frames 15", "release D"); // right, to the teleporter; a second flight turns left
        Reacts(() => Vector3.Distance(Play.Bird.transform.position, new Vector3(0f, 250f, -300f)) < 5f, "teleporter");
    }, () => {
        Line();
        // The second flight climbs the same way with 3000 frames, then turns left and must end in
        // a flip.
        Play.Until(() => Play.Bird.transform.position.y > 65f, 3000);
        Play.Run("hold A", "frames 15", "release A");
        Reacts(() => Play.Bird._TrickState == BirdMovement.Tricks.Flip, "turn back");
    });

    [Fact]
    public void DayBreaksIntoTheNextDaysWeatherWithLightning() => Fresh.Run(() => {
        Play.Start();
        Play.Fly();
        DayNightController sky = DayNightController.Instance;
        Assert.Equal(DayNightController.WeatherType.neutral, sky.Days[sky.currentDay]);
        // Moves the sky below the horizon, with the moon lit; the next dawn then moves currentDay
        // to 6, whose weather is lightning.
        DayNightController.SetTimeOfDay(new Vector3(0.66f, -0.03f, 0.75f), 5, 5);
        Play.Run("frames 2");
        Assert.True(sky.yValue < 0f && sky.MoonLight.intensity > 0f);
        Reacts(() => sky.currentDay == 6, "dawn", 600);
        Assert.True(sky.yValue > 0f);
        Assert.Equal(DayNightController.WeatherType.lightning, sky.currentWeather._Type);
        Reacts(() => sky.LightningSound.source.isPlaying, "thunder", 1000);

        // Ctrl+R reloads the game: the new sky hooks up the new bird and goes on
        Play.Run("hold LeftControl", "press R", "release LeftControl", "frames 600", "press Return", "frames 120");
        sky = DayNightController.Instance;
        // The sky is fetched again after the reload, and its yValue must change within 300 frames,
        // with no DayNightController frame in any logged stack trace.
        float y = sky.yValue;
        Play.Run("frames 300");
        Assert.NotNull(sky.flyThroughFX);
        Assert.NotEqual(y, sky.yValue);
        Assert.DoesNotContain("at DayNightController", Play.Log.ToString());
    });

    [Fact]
    public void FlyCameraSpawnKeysAndSlowMotionPanel() => Fresh.Run(() => {
        Play.Start();
        Play.Fly();
        Play.Run("press F1");
        Assert.True(FlyCameraManager.Active);
        Assert.NotNull(Find<FlyCamera>());
        Assert.True(Play.Bird.Rigidbody.isKinematic);
        Transform cam = Find<FlyCamera>().transform;
        Vector3 from = cam.position;
        // Left stick forward with the right trigger held must carry the camera more than 20 units
        // forward and more than 20 up in 60 frames.
        Play.Run("pad LeftStick 0 1", "pad RightTrigger 1", "frames 60", "pad LeftStick 0 0", "pad RightTrigger 0");
        Assert.True(cam.position.z > from.z + 20f && cam.position.y > from.y + 20f, "flown forward and up");
        // look steeply down and pin the ground there: the camera keeps aiming at the pin point
        Play.Run("pad RightStick 0 1", "frames 75", "pad RightStick 0 0", "pad LeftStickButton 1", "frames 1", "pad LeftStickButton 0", "frames 30");
        Transform pin = Find<FlyCamera>().PinPoint.transform;
        Assert.True(pin.gameObject.activeSelf && pin.position.y < 1f);
        Assert.True(Vector3.Angle(cam.forward, pin.position - cam.position) < 1f, "aims at the pin point");
        // F1 leaves the fly camera. Then F4, after 90 frames of flight, must put the bird back
        // within 5 units of the position recorded after F3.
        Play.Run("frames 70", "press F1", "frames 70", "press F3");
        Assert.False(FlyCameraManager.Active);
        Assert.Null(Find<FlyCamera>());
        Vector3 spawn = Play.Bird.transform.position;
        Play.Run("frames 90", "press F4");
        Assert.True(Vector3.Distance(spawn, Play.Bird.transform.position) < 5f);

        Play.Run("press U", "click Toggle Slow Mo Effect  on", "slide 0.5", "hold LeftShift");
        Assert.True(FlyCameraManager.SlowMoToggle);
        Assert.Equal(0.0625f, DayNightController.TimeScale, 4);
        float slowest = 1f;
        // slowest keeps the lowest Time.timeScale seen on the way past 1580; it must never fall
        // below 1, while the day and night clock runs at 0.0625.
        Play.Until(() => { slowest = Mathf.Min(slowest, Time.timeScale); return Z > 1580f; }, 3000);
        Assert.True(Z > 1580f);
        Assert.Equal(1f, slowest);
    });

    [Fact]
    public void ScreenshotKeyWritesAPng() => Fresh.Run(() => {
        Play.Start();
        Play.Fly();
        Play.Run("press P");
        byte[] png = File.ReadAllBytes("C:/Users/someuser/Desktop/screesnhot1.png");
        // The first four bytes must match the start of the PNG signature.
        Assert.Equal(new byte[] { 137, 80, 78, 71 }, png[..4]);
    });

    [Fact]
    public void DiscordPresenceFollowsTheBiome() => Fresh.Run(() => {
        Line();
        // The places follow the order in which the flight line crosses them. Each must become the
        // presence detail in turn while the state stays In Flight.
        foreach (string place in new[] { "In the Caves", "On the River", "On the Beach", "In the Bay", "In the Snow", "Over the Mountains", "Out in the Ocean" }) {
            Reacts(() => DiscordRpc.LastPresence?.details == place, place);
            Assert.Equal("In Flight", DiscordRpc.LastPresence.state);
        }
    });

    // DistanceCullManager: a registered sound is on only within the cull distance of the camera.
    [Fact]
    public void RegisteredSoundIsOnOnlyNearTheCamera() => Fresh.Run(() => {
        Line();
        AudioSource ping = Find<CrystalPing>().GetComponent<AudioSource>();
        // The crystal's sound starts off. It must turn on only once the bird is past 50, and off
        // again only once the bird is past 650.
        Assert.False(ping.enabled);
        Reacts(() => ping.enabled, "near");
        Assert.True(Z > 50f);
        Reacts(() => !ping.enabled, "far", 1200);
        Assert.True(Z > 650f);
    });
}
