using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in and the game keep static state, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Base of the tests: a fresh engine on a fresh data folder, with the host's scenes.</summary>
public abstract class GameTest : IDisposable
{
    protected readonly string Data = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Engine.Reset(Data);
        Program.RegisterScenes();
    }

    /// <summary>Starts the game as the host does and returns the first scene the host cannot build.</summary>
    protected string Start()
    {
        return Program.Run(Data);
    }

    /// <summary>The object at path under root, made with its parents where missing.</summary>
    internal static GameObject Node(GameObject root, string path)
    {
        Transform t = root.transform;
        foreach (string part in path.Split('/')) t = t.Find(part) ?? Program.Make(part, t).transform;
        return t.gameObject;
    }

    public void Dispose()
    {
        Engine.Reset(Data);
        try { Directory.Delete(Data, true); } catch (IOException) { }
    }
}
