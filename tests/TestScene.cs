using System;
using System.IO;
using UnityEngine;
using Xunit;

// the engine stand-in is one global scene, so the tests run one after another
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// a fresh scene as the start builds it, with its own copy of the save folder
public abstract class TestScene : IDisposable
{
    /// <summary>
    /// A new folder per test keeps one test's saved player data out of the next.
    /// </summary>
    protected readonly string saveDir = Path.Combine(Path.GetTempPath(), "runics-tests", Guid.NewGuid().ToString("N"));

    protected TestScene()
    {
        // Seeded before the start runs, so every random roll repeats identically on each run.
        UnityEngine.Random.InitState(7);
        Game.Start(saveDir);
    }

    // runs one command as the player types it; fails on any exception thrown in game code
    protected string Do(string command)
    {
        string output = Game.Do(command);
        Assert.DoesNotContain("error:", output);
        return output;
    }

    protected static T Find<T>(string name) where T : Component
    {
        return GameObject.Find(name).GetComponent<T>();
    }

    /// <summary>
    /// Looked up on each access, so these always reflect the current scene.
    /// </summary>
    protected static gameManager gm => Find<gameManager>("gameManager");
    protected static playerManager player => Find<playerManager>("implicitPlayer");

    protected string SaveFile => File.ReadAllText(Path.Combine(saveDir, "playerData.json"));

    public void Dispose()
    {
        Engine.Reset();
        Directory.Delete(saveDir, true);
    }
}
