using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Runs the scenes the start builds, with PlayerPrefs in a file of the test's own.</summary>
public abstract class GameTest : IDisposable
{
    readonly string prefs = Path.Combine(Path.GetTempPath(), $"prefs-{Guid.NewGuid()}.txt");

    protected GameTest() => PlayerPrefs.path = prefs;

    public void Dispose() => File.Delete(prefs);

    protected static void Load(int index)
    {
        Engine.buildScene = Scenes.Build;
        Engine.Start(index);
    }

    /// <summary>A scene of the test's own, built from the game's classes.</summary>
    protected static void Load(Action build)
    {
        Engine.buildScene = _ => build();
        Engine.Start(0);
    }

    protected static void Play(string keys) => Program.Play(keys);

    protected static GameObject Named(string name) =>
        UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).FirstOrDefault(go => go.name == name);

    protected static T Get<T>(string name) => Named(name).GetComponent<T>();

    /// <summary>The lines the player has drawn, in the order they were spawned.</summary>
    protected static Line[] Drawn() => UnityEngine.Object.FindObjectsOfType<Line>().Where(l => l.name == "Line").ToArray();
}
