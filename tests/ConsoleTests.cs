// The developer console over TCP on loopback.
using UnityEngine;
using Xunit;

/// <summary>
/// Sends command lines to the developer console and reads the game log. The first test checks the
/// help listing and that SetDepthMode changes what each frame draws. The second checks that a wrong
/// argument count and an unparsable argument are reported.
/// </summary>
public class ConsoleTests {
    [Fact]
    public void HelpAndSetDepthModeRunOnTheMainThread() => Fresh.Run(() => {
        Play.Start();
        Play.Send("Help");
        Assert.Contains("ALL METHODS: Help ReportBug SetDepthMode mode(String)", Play.Log.ToString());

        int depthDraws = 0;
        RenderOrderController.DrawDepthMaps += () => depthDraws++;
        Host.Step(10);
        // Before the mode is set, ten frames draw no depth maps; after BothAlways, each of the
        // next ten frames must draw at least once.
        Assert.Equal(0, depthDraws);
        Play.Send("SetDepthMode BothAlways");
        Host.Step(10);
        Assert.True(depthDraws >= 10);
    });

    [Fact]
    public void WrongArgumentCountAndUnparsableArgumentAreReported() => Fresh.Run(() => {
        Play.Start();
        float got = -1;
        ConsoleInputListener.ListenFor("Speed", (float speed) => got = speed);
        Play.Send("SetDepthMode");
        Assert.Contains("Couldn't parse command 'SetDepthMode': Argument count mismatch: expected 1 arguments and got 0", Play.Log.ToString());
        Play.Send("Speed 2.5");
        Assert.Equal(2.5f, got);
        Play.Send("Speed fast");
        Assert.Contains("couldn't parse 'fast' to type System.Single", Play.Log.ToString());
        // The unparsable "fast" never reaches the listener, so it still holds 2.5 from the call
        // before.
        Assert.Equal(2.5f, got);
    });
}
