using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the engine stand-in's host side over the example's scenes, with a PlayerPrefs file of
/// the tests' own.
/// </summary>
static class Play
{
    public const float Frame = 1 / 60f;

    static Play()
    {
        Scenes.Register();
        EngineHost.PrefsPath = Path.Combine(Path.GetTempPath(), "ghost-hunt-tests-prefs.txt");
    }

    /// <summary>Loads the scene and runs its first frame, so that every Start has run.</summary>
    public static void Load(string scene)
    {
        Cardboard.SDK.HeadPose.Orientation = Quaternion.identity;
        EngineHost.Load(scene);
        EngineHost.Step(Frame);
    }

    public static void Build(Action build)
    {
        EngineHost.Register("Test", build);
        Load("Test");
    }

    public static void Wait(float seconds) => EngineHost.Run(seconds, Frame);

    public static void Look(float pitch) => Cardboard.SDK.HeadPose.Orientation = Quaternion.Euler(pitch, 0, 0);

    public static T[] All<T>() where T : Component => UnityEngine.Object.FindObjectsOfType<T>();

    public static T One<T>() where T : Component => All<T>().Single();
}
