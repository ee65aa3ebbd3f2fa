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
        while ((line = Console.ReadLine()) != null) {
            try {
                if (!Commands.Run(line)) break;
            } catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException || e is OverflowException) {
                // A line the start can't read: answered as an unknown command, and the next line is read.
                Console.WriteLine("unknown command: " + line);
            }
        }
        Environment.Exit(0);
    }
}
