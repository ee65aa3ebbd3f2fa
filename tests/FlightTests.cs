// Flight: steering and speed, tricks, perching, water and fish, the speed rules, crashes into the wall.
using System.Reflection;
using UnityEngine;
using Xunit;
using Tricks = BirdMovement.Tricks;

/// <summary>
/// Flies the bird by held and pressed keys, stepping frames through Play and Host, and checks the
/// result in its position, speed and state. Each test is a new start of the game through Fresh.Run,
/// and most first hand the bird to the player with Play.Fly. Some tests move the bird with SetSpawn
/// or set static counters directly so that a case begins at once. SpeedControl is private, so the
/// speed rules are called by reflection with a chosen forward velocity.
/// </summary>
public class FlightTests {
    [Fact]
    public void ShiftSpeedsUpSpaceBrakesAndKeysSteer() => Fresh.Run(() => {
        Play.Start();
        Play.Fly();
        // Baseline speed after take-off; thirty frames of Shift must raise it by more than 10, and
        // thirty frames of Space must then bring it more than 10 below that raised speed.
        float cruise = Play.Speed;
        Play.Run("hold LeftShift", "frames 30", "release LeftShift");
        float fast = Play.Speed;
        Assert.True(fast > cruise + 10f);
        Play.Run("hold Space", "frames 30", "release Space");
        Assert.True(Play.Speed < fast - 10f);
        Play.Run("hold A", "frames 30", "release A");
        // Holding A swings the nose towards negative x; holding S tips the forward vector below
        // the horizon.
        Assert.True(Play.Bird.transform.forward.x < -0.1f);
        Play.Run("hold S", "frames 30", "release S");
        Assert.True(Play.Bird.transform.forward.y < -0.1f);
    });

    [Fact]
    public void PoopAfterTenFoodSpinsFlipAndTweet() => Fresh.Run(() => {
        Play.Start();
        Play.Fly();
        BirdMovement bird = Play.Bird;
        // Poop needs ten food: with nine, P makes nothing; with ten, one poop appears and the food
        // count goes back to 0.
        BirdController.foodCount = 9;
        Play.Run("press P");
        Assert.Equal(0, Poops());
        BirdController.foodCount = 10;
        Play.Run("press P");
        Assert.True(Poops() == 1 && BirdController.foodCount == 0);

        // Q starts a Spin that carries the bird past x = -5; E then carries it back, each time
        // waiting up to 120 frames for the trick to end.
        Play.Run("press Q");
        Assert.Equal(Tricks.Spin, bird._TrickState);
        Until(() => bird._TrickState == Tricks.Flying, 120);
        Assert.True(bird.transform.position.x < -5f);
        Play.Run("press E");
        Until(() => bird._TrickState == Tricks.Flying, 120);
        Assert.True(bird.transform.position.x > -5f);

        Vector3 before = bird.transform.forward;
        Play.Run("press F");
        Assert.Equal(Tricks.Flip, bird._TrickState);
        Until(() => bird._TrickState == Tricks.Flying, 120);
        // A dot product under -0.5 means the forward vector turned by more than 120 degrees during
        // the flip.
        Assert.True(Vector3.Dot(before, bird.transform.forward) < -0.5f);
        Assert.True(BirdController.Instance.ControlsActive);

        Play.Run("press T");
        Assert.True(bird._Audio.TweetSound.source.isPlaying && bird.TweetFX.isPlaying);
    });

    // Play.Until without the real-time pauses, which flight doesn't need.
    static void Until(System.Func<bool> done, int frames) {
        // Stops at the first frame where done is true or after the given number of frames; it
        // never fails, so callers assert the condition afterwards.
        for (int i = 0; i < frames && !done(); i++) Host.Step();
    }

    /// <summary>
    /// Counts the rigidbodies in the scene whose name starts with "Poop".
    /// </summary>
    static int Poops() => System.Array.FindAll(Object.FindObjectsOfType<Rigidbody>(), b => b.name.StartsWith("Poop")).Length;

    [Fact]
    public void BrakingOverThePostPerchesAndShiftTakesOff() => Fresh.Run(() => {
        Play.Start();
        Play.Fly();
        BirdMovement bird = Play.Bird;
        // Flies on until z passes 455, then brakes with Space; the perch must begin within 120
        // frames and last after Space is released.
        Until(() => bird.transform.position.z > 455f, 1500);
        Play.Run("hold Space");
        Until(() => bird._TrickState == Tricks.Perch, 120);
        Play.Run("release Space", "frames 120");
        Assert.Equal(Tricks.Perch, bird._TrickState);
        Vector3 at = bird.transform.position;
        // The perch must lie inside y 52..55 and z 475..484, with the bird standing still.
        Assert.True(at.y > 52f && at.y < 55f && at.z > 475f && at.z < 484f && bird.Rigidbody.velocity == Vector3.zero);
        // Controls come back within 300 frames; Shift then leaves the perch, and after 60 more
        // frames of flight the bird is more than 3 above the perch, faster than 10.
        Until(() => BirdController.Instance.ControlsActive, 300);
        Play.Run("hold LeftShift");
        Until(() => bird._TrickState == Tricks.Flying, 120);
        Play.Run("frames 60", "release LeftShift");
        Assert.Equal(Tricks.Flying, bird._TrickState);
        Assert.True(bird.transform.position.y > at.y + 3f && Play.Speed > 10f);
    });

    [Fact]
    public void DivingSkimsInAndOutOfTheSeaAndEatsTheFish() => Fresh.Run(() => {
        Play.Start();
        Play.Fly();
        BirdMovement bird = Play.Bird;
        // Past z 640 the bird is over the sea; the fish is switched on and the dive count preset
        // to 1 so that a single dive shows the whole sequence.
        Until(() => bird.transform.position.z > 640f, 2000);
        int food = BirdController.foodCount;
        bird.Fish.enabled = true;
        BirdController.waterDiveCount = 1;
        Play.Run("hold S", "frames 40", "release S");
        Until(() => bird.waterRate > 0f, 300);
        Assert.True(bird.transform.position.y > 0f && bird.waterRate > 0f && bird.SkimIndex == 3);
        Until(() => bird.transform.position.y < -1f, 300);
        // Under y = -1 the bird counts as in water and the dive count has risen to 2; surfacing
        // above y = 1 resets it to 0, and the fish is then eaten within 330 frames.
        Assert.True(BirdMovement.InWater && BirdController.waterDiveCount == 2);
        Until(() => bird.transform.position.y > 1f, 300);
        Assert.Equal(0, BirdController.waterDiveCount);
        Until(() => BirdController.foodCount > food, 330);
        Assert.True(BirdController.foodCount == food + 1 && !bird.Fish.enabled);
    });

    [Fact]
    public void AFullBlackInsideTheCloudLeavesTheNextPassThroughItShown() => Fresh.Run(() => {
        Play.Start();
        Play.Fly();
        BirdMovement bird = Play.Bird;
        BirdFlyThroughThingsEffect fx = BirdFlyThroughThingsEffect.Instance;
        // Placing the bird at z 530 brings it into the cloud; once spray shows, the screen is sent
        // to full black and left for 300 frames before the same pass is flown again.
        BirdController.Instance.SetSpawn(new Vector3(0f, 60f, 530f), Quaternion.identity);
        Until(() => bird.CloudSpray.emission.enabled, 120);
        fx.GoFullBlack();
        Play.Run("frames 300");
        BirdController.Instance.SetSpawn(new Vector3(0f, 60f, 530f), Quaternion.identity);
        Until(() => bird.transform.position.z > 560f, 120);
        Assert.True(bird.CloudSpray.emission.enabled && fx.FlyThroughs[1].source.volume > 0f);
    });

    [Fact]
    public void SpeedRulesPushTowardsTheSpeedBands() => Fresh.Run(() => {
        Play.Start();
        BirdMovement bird = Play.Bird;
        BirdMovement.BirdAttributes a = bird.Attributes;
        // At sets the velocity along the bird's forward axis to the given speed and calls
        // SpeedControl with the input (-1 brake, 0 none, 1 speed up).
        MethodInfo control = typeof(BirdMovement).GetMethod("SpeedControl", BindingFlags.NonPublic | BindingFlags.Instance);
        float At(float forwardSpeed, float input) {
            bird.Rigidbody.velocity = bird.transform.forward * forwardSpeed;
            return (float)control.Invoke(bird, new object[] { input });
        }
        // At forward speed 24 while braking, the result is 2 × -24 / 3 = -16.
        Assert.Equal(2f * -24f / 3f, At(24f, -1f), 3);
        Assert.Equal(400f, At(a.MinSlowSpeed - 2f, -1f), 3);
        // Speeding up 5 below MaxFlapSpeed yields between FinalAcceleration and twice it; exactly
        // at MaxFlapSpeed it yields 0, and 10 above it yields Deceleration.
        Assert.InRange(At(a.MaxFlapSpeed - 5f, 1f), bird.FinalAcceleration, 2f * bird.FinalAcceleration);
        Assert.True(bird.FinalAcceleration > 0f);
        Assert.Equal(0f, At(a.MaxFlapSpeed, 1f), 3);
        Assert.Equal(a.Deceleration, At(a.MaxFlapSpeed + 10f, 1f), 3);
        // With no input, below cruising speed gives CruiseAcceleration and half a unit above it
        // gives half of Deceleration.
        Assert.Equal(a.CruiseAcceleration, At(a.CruisingSpeed - 5f, 0f), 3);
        Assert.Equal(a.Deceleration / 2f, At(a.CruisingSpeed + 0.5f, 0f), 3);
        // Above AbsoluteMaxSpeed the result is -40 even while speeding up.
        Assert.Equal(-40f, At(a.AbsoluteMaxSpeed + 10f, 1f), 3);
    });

    [Fact]
    public void WallSlowsTimeThenDeflectsOrRewindsAndIsNeverPassed() => Fresh.Run(() => {
        Play.Start();
        Play.Fly();
        BirdMovement bird = Play.Bird;
        // track records the farthest z and the lowest time scale and always answers false, so
        // Until(track, n) just runs n frames while recording.
        float farthest = 0f, slowest = 1f;
        System.Func<bool> track = () => {
            farthest = Mathf.Max(farthest, bird.transform.position.z);
            slowest = Mathf.Min(slowest, Time.timeScale);
            return false;
        };
        // A 70 degree yaw points the forward vector at about (0.94, 0, 0.34), a glancing approach
        // that must deflect without rewinding.
        BirdController.Instance.SetSpawn(new Vector3(0f, 60f, 1580f), Quaternion.Euler(0f, 70f, 0f));
        bird.Rigidbody.velocity = bird.transform.forward * 20f;
        Until(() => track() || bird.IsDeflecting, 300);
        Assert.True(bird.IsDeflecting && !bird.IsRewinding);
        Until(() => track() || !bird.IsDeflecting, 60);
        // After the deflection the bird moves back from the wall in z while keeping its sideways
        // motion in x.
        Assert.True(bird.Rigidbody.velocity.z < 0f && bird.Rigidbody.velocity.x > 0f);

        // Head-on at speed 20, the bird must rewind after time slows below half speed, then move
        // back more than 2 in z within 40 frames.
        BirdController.Instance.SetSpawn(new Vector3(0f, 60f, 1560f), Quaternion.identity);
        bird.Rigidbody.velocity = Vector3.forward * 20f;
        slowest = 1f;
        Until(() => track() || bird.IsRewinding, 300);
        Assert.True(bird.IsRewinding && slowest < 0.5f);
        float hit = bird.transform.position.z;
        Play.Run("frames 40");
        Assert.True(bird.transform.position.z < hit - 2f);
        Until(track, 600);
        // Over the whole test the bird never gets past z 1590.
        Assert.True(farthest < 1590f);
    });
}
