// Starts the game as the start (example/) does and drives it with the start's commands.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Play {
    public static StringWriter Log;

    public static void Start(int frames = 600) {
        Log = new StringWriter();
        Console.SetOut(Log);
        Scenes.Register();
        SceneManager.LoadScene("Splash");
        Host.Step(frames);
    }

    public static void Run(params string[] commands) {
        foreach (string command in commands) Commands.Run(command);
    }

    // From the title menu into flight.
    public static void Fly() {
        Run("press Return", "frames 120");
    }

    public static BirdMovement Bird => BirdMovement.Instance;
    public static float Speed => Vector3.Dot(Bird.Rigidbody.velocity, Bird.transform.forward);
}
