// The instanced renderer: started with -renderer, and its batches' bookkeeping.
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class RendererTests {
    [Fact]
    public void RendererFlagBatchesTheDetailsSceneOnceLoadingEnds() {
        // Runs the built game as its own process with -renderer in a fresh temporary directory,
        // feeding it console commands on standard input and reading all of its output.
        var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "example.dll") + " -renderer") {
            RedirectStandardInput = true, RedirectStandardOutput = true, WorkingDirectory = Directory.CreateTempSubdirectory("game").FullName
        };
        using (Process game = Process.Start(start)) {
            game.StandardInput.WriteLine("frames 700");
            game.StandardInput.WriteLine("quit");
            string output = game.StandardOutput.ReadToEnd();
            game.WaitForExit();
            // The renderer must report this line with at least one object added, which shows that
            // batching ran.
            Match batched = Regex.Match(output, @"Finished TestAddEverything: added (\d+), skipped (\d+)");
            Assert.True(batched.Success, output);
            Assert.True(int.Parse(batched.Groups[1].Value) > 0);
            // The negative lookahead fails the test on any exception whose line does not name
            // CaveLight.Update.
            Assert.DoesNotMatch(@"Exception: (?![^\n]*at CaveLight\.Update\(\))", output);  // the cave light's, before the bird spawns, are the game's own
        }
    }

    [Fact]
    public void BatchAddsRemovesAndClonesInstances() => Fresh.Run(() => {
        // the renderer as -renderer would make it, without a scene to run it
        typeof(InstancedRenderer).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, new GameObject().AddComponent<InstancedRenderer>());
        var mesh = new Mesh { name = "Tree" };
        var material = new Material(Shader.Find("Custom/Trees"));
        // Three objects sharing one mesh and material land in one batch, at x = 0, 1 and 2.
        var handles = new BatchHandle[3];
        for (int i = 0; i < 3; i++)
            handles[i] = InstancedRenderer.Register(new BatchableObject { Mesh = mesh, Material = material, Position = new Vector3(i, 0f, 0f), Rotation = Quaternion.identity, Scale = Vector3.one }, null);
        Batch batch = handles[0].Batch;
        Assert.Same(batch, handles[2].Batch);
        Assert.Equal(3, batch.DrawnCount);

        // Destroying the first handle moves the last instance into its slot: handle 2 takes id 0,
        // and slot 0 now holds the position (2, 0, 0).
        handles[0].Destroy();
        Assert.Equal(2, batch.DrawnCount);
        Assert.Equal(0, handles[2].Id);
        Assert.Equal(new Vector3(2f, 0f, 0f), batch.Transforms[0].Position);
        // Repeating Destroy on a removed handle must leave the count unchanged.
        handles[0].Destroy();
        Assert.Equal(2, batch.DrawnCount);

        // The clone is appended after the two live instances, so it takes id 2 and copies slot 1's
        // transform.
        BatchHandle clone = handles[1].CloneFor();
        Assert.Equal(2, clone.Id);
        Assert.Equal(batch.Transforms[1].Position, batch.Transforms[2].Position);

        handles[1].Destroy();
        handles[2].Destroy();
        clone.Destroy();
        Assert.Equal(0, batch.DrawnCount);
        // Once the last instance goes, the batch marks itself destroyed and Add returns null for
        // any new object.
        Assert.True(batch.Destroyed);
        Assert.Null(batch.Add(new BatchableObject { Mesh = mesh, Material = material }, null));
    });

    [Fact]
    public void AnotherCameraTakesTheBuffersAndTheHiZMapFollowsTheScreen() => Fresh.Run(() => {
        Play.Start();
        var renderer = new GameObject().AddComponent<InstancedRenderer>();
        typeof(InstancedRenderer).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, renderer);
        // Both private fields are set through reflection, so a renderer with a culling shader
        // exists without the flag or a scene.
        typeof(InstancedRenderer).GetField("_cullingShader", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(renderer, new ComputeShader());
        InstancedRenderer.TestAddEverything();
        Camera first = new GameObject().AddComponent<Camera>(), second = new GameObject().AddComponent<Camera>();
        InstancedRenderer.HookUpNewCamera(first);
        Screen.SetResolution(400, 300, FullScreenMode.Windowed);
        InstancedRenderer.HookUpNewCamera(second);
        var buffers = typeof(Camera).GetField("_commandBuffers", BindingFlags.NonPublic | BindingFlags.Instance);
        // Hooking up the second camera must leave the first with no command buffers and give the
        // second both.
        Assert.Empty((System.Collections.ICollection)buffers.GetValue(first));
        Assert.Equal(2, ((System.Collections.ICollection)buffers.GetValue(second)).Count);
        Assert.Equal(512, HiZGeneration.HiZDepthTexture.width);
    });
}
