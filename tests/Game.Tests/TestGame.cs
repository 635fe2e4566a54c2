using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as a new run would: a fresh engine, the scripts' statics as at load, the
/// host's scenes, and the log captured.</summary>
public static class TestGame
{
    public static StringWriter Log;

    /// <summary>The scripts' static fields as the game loads them.</summary>
    static readonly (FieldInfo, object)[] initialStatics = typeof(Stats).Assembly.GetTypes()
        .Where(t => !t.IsGenericTypeDefinition)
        .SelectMany(t =>
        {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(t.TypeHandle);
            return t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Where(f => !f.IsLiteral && !f.IsInitOnly);
        })
        .Select(f => (f, f.GetValue(null))).ToArray();

    /// <summary>A first run on a new machine: nothing saved.</summary>
    public static void Start(string scene, Action setup = null)
    {
        PlayerPrefs.FilePath = null;
        Restart(scene, setup);
    }

    /// <summary>A later run: what was saved is kept. The setup runs before the scene loads, as what an
    /// earlier run saved or the machine's settings.</summary>
    public static void Restart(string scene, Action setup = null)
    {
        Engine.Reset();
        foreach ((FieldInfo field, object value) in initialStatics) field.SetValue(null, value);
        setup?.Invoke();
        Log = new StringWriter();
        Engine.Out = Log;
        Scenes.Register();
        Engine.LoadLevelNow(scene);
    }

    /// <summary>Opens a mission as a player does: the main menu on that panel (3 is the Intro, 4 is
    /// Map9, the first mission), then its slide.</summary>
    public static void StartMission(int panel, Action setup = null)
    {
        Start("MainMenu", () =>
        {
            PlayerPrefs.SetInt("Current Level", panel);
            setup?.Invoke();
        });
        Engine.Run(0.2f);
        Tap("Menu Select");
        Tap("Menu Select");
        if (panel == 3) Tap("Menu Select");
    }

    /// <summary>Runs the spawn countdown and returns the player's jeep.</summary>
    public static GameObject SpawnPlayer()
    {
        Engine.Run(7.6f);
        return Player;
    }

    /// <summary>Runs frames until the condition holds, for at most that much game time.</summary>
    public static void RunUntil(Func<bool> condition, float maxSeconds)
    {
        for (int i = 0; i < maxSeconds / Engine.FrameTime && !condition(); i++) Engine.Frame();
        Assert.True(condition());
    }

    /// <summary>Takes the red jeep out of the match, so that only what a test puts there fights.</summary>
    public static void RemoveRedJeep() => UnityEngine.Object.Destroy(GameObject.FindGameObjectWithTag("RedPlayer"));

    public static GameObject Player => GameObject.FindGameObjectWithTag("BluePlayer");

    public static void Tap(string input)
    {
        Input.Hold(input);
        Engine.Frame();
        Input.Release(input);
        Engine.Frame();
    }

    /// <summary>Presses and releases the left button at a GUI point (origin top-left).</summary>
    public static void Click(float x, float guiY)
    {
        Input.mousePosition = new Vector3(x, Screen.height - guiY);
        Tap(Input.Mouse);
        Engine.Frame();
    }

    public static T Find<T>(string path) where T : Component => GameObject.Find(path).GetComponent<T>();
}
