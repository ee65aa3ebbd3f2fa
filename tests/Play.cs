// Starts the game as the start (example/) does and drives it with the start's commands.
using System;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Play {
    public static StringWriter Log;

    /// <summary>
    /// The default of 600 frames takes the game from Splash to the title.
    /// </summary>
    public static void Start(int frames = 600) {
        Log = new StringWriter();
        // Console output goes to Log, where tests look for messages and Send finds the console
        // port.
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

    // Runs frames until done, giving real time to what runs beside the game (HTTP, TCP).
    public static void Until(Func<bool> done, int frames = 600) {
        // done is checked before each frame. After the given frames the loop ends even if done
        // never held, so callers assert afterwards.
        for (int i = 0; i < frames && !done(); i++) {
            Host.Step();
            // 1 ms per frame gives the HTTP and TCP threads time to answer.
            Thread.Sleep(1);
        }
    }

    // A developer-console command over TCP, then the frames that run it.
    public static void Send(string command) {
        // The console's port is read from the log, so Start must have run and logged it first.
        int port = int.Parse(Regex.Match(Log.ToString(), @"CIL is listening on port (\d+)").Groups[1].Value);
        using (var client = new TcpClient("127.0.0.1", port)) {
            NetworkStream stream = client.GetStream();
            // "<EOF>" ends the command.
            stream.Write(Encoding.ASCII.GetBytes(command + "<EOF>"));
            // Reading to the end waits for the console to close the connection, meaning it took
            // the command.
            new StreamReader(stream).ReadToEnd();
        }
        // The command runs on the next frames.
        Host.Step(2);
    }

    public static BirdMovement Bird => BirdMovement.Instance;
    /// <summary>
    /// This is the velocity's part along the bird's facing, negative when flying backward.
    /// </summary>
    public static float Speed => Vector3.Dot(Bird.Rigidbody.velocity, Bird.transform.forward);
}
