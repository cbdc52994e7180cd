/*
 * Every test class derives from Play, so each test gets its own game start and data folder.
 * Commands run through Commands.Execute and whatever they print is returned as a string, and the
 * helpers look objects up by name among Engine.Objects. Dispose resets the engine and deletes the
 * folder.
 */
using System;
using System.IO;
using System.Linq;
using Invector.CharacterController;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game afresh in its own persistent data folder and plays typed commands.
/// </summary>
public abstract class Play : IDisposable
{
    /// <summary>
    /// A new GUID per instance keeps each test's saves apart.
    /// </summary>
    protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

    protected Play()
    {
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", DataPath);
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        // A fixed seed makes results that use UnityEngine.Random repeat between runs.
        UnityEngine.Random.InitState(1);
        Restart();
    }

    /// <summary>
    /// A new start of the program on the same saved data.
    /// </summary>
    protected void Restart()
    {
        Run(Program.Start);
    }

    /// <summary>
    /// Plays the commands and returns what the game printed.
    /// </summary>
    protected static string Run(params string[] commands)
    {
        return Run(() =>
        {
            foreach (string command in commands)
            {
                Commands.Execute(command);
            }
        });
    }

    protected static string Run(Action play)
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        // Console.SetOut and the environment variable are process-wide, one reason tests run one
        // at a time.
        Console.SetOut(output);
        try
        {
            play();
        }
        finally
        {
            // Restored in finally so a throwing command does not leave later output going to this
            // writer; on a throw nothing is returned.
            Console.SetOut(console);
        }
        return output.ToString();
    }

    protected static T Find<T>(string name) where T : Component
    {
        // First throws when no object of that name has a T, so a misspelt name fails the test.
        return Engine.Objects.Where(o => o.name == name).Select(o => o.GetComponent<T>()).First(c => c != null);
    }

    protected static T[] All<T>()
    {
        return Engine.Objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<T>()).Where(c => c != null).ToArray();
    }

    protected static GameObject[] Active(string name)
    {
        return Engine.Objects.Where(o => o.name == name && o.activeInHierarchy).ToArray();
    }

    protected static string TextOf(string name)
    {
        // Single throws unless exactly one active object has the name.
        return Active(name).Single().GetComponent<UnityEngine.UI.Text>().text;
    }

    protected static vThirdPersonController Hero
    {
        get { return vThirdPersonController.instance; }
    }

    protected static SaveCell Saved
    {
        get { return SaveManager.Instance.saveCell; }
    }

    public void Dispose()
    {
        Engine.Reset();
        Directory.Delete(DataPath, true);
    }
}
