using System;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The start: does the host's part of Unity, loading scene 0 and playing frames, then plays the
/// commands read from standard input, one a line.
/// </summary>
public static class Program
{
    /// <summary>
    /// A fresh start of the game, up to its menu.
    /// </summary>
    public static void Start()
    {
        Engine.Reset();
        Scenes.Register();
        SceneManager.LoadScene(0);
        Engine.Play(1f);
    }

    static void Main()
    {
        Start();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Commands.Execute(line);
        }
    }
}
