using System;
using System.IO;
using UnityEngine;
using Xunit;

// Static state (PlayerPrefs, the singletons, the scene) is shared: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test gets the start's own scene and leaves things as it found them: the scene destroyed,
/// PlayerPrefs deleted, time running.
/// </summary>
public abstract class SceneTest : IDisposable
{
    private readonly GameObject[] scene = Scene.Build();

    protected static TutorialManager Tutorials { get { return TutorialManager.Instance; } }
    protected static LevelManager Level { get { return LevelManager.THIS; } }

    public void Dispose()
    {
        UnityEngine.Object.Destroy(Tutorials.gameObject);
        foreach (GameObject root in scene)
            UnityEngine.Object.Destroy(root);
        PlayerPrefs.DeleteAll();
        Time.timeScale = 1f;
    }

    // What the action logs (Debug.Log writes to the console).
    protected static string Logged(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return log.ToString();
    }
}
