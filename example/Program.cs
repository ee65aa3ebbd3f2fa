// The start: does Unity's part for the game. Builds the scenes in code, loads "Splash", then runs the player loop
// from the commands read on stdin, one a line (see README).
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program {
    public static void Main(string[] args) {
        Scenes.Register();
        SceneManager.LoadScene("Splash");
        string line;
        while ((line = Console.ReadLine()) != null && Commands.Run(line)) { }
        Environment.Exit(0);
    }
}
