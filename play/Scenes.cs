using System;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The host's part: builds each scene the scripts load, out of the real classes in src/, with the
/// fewest objects that let every script in it run.
/// </summary>
public static partial class Scenes
{
    /// <summary>Registers every scene and prefab with the engine.</summary>
    public static void Register()
    {
        Engine.RegisterScene("Splash", Splash);
        Engine.RegisterScene("MainMenu", () => Menu<MenuScript>("MainMenu", false));
        Engine.RegisterScene("Settings", () => Menu<Options>("Settings", true));
        Engine.RegisterScene("ResetGame", () => Menu<ResetGame>("ResetGame", true));
        Engine.RegisterScene("PerkMenu", () => Menu<PerkMenu>("PerkMenu", true));
        Engine.RegisterScene("Tutorial", () => Menu<TutorialScript>("Tutorial", false));
        Engine.RegisterScene("GameOver", GameOver);
        Engine.RegisterScene("LoadMap1", () => Menu<LoadMap1>("LoadMap1", false));
        RegisterMatch();
    }

    public static GameObject Obj(string name, Transform parent = null, string tag = null)
    {
        var go = new GameObject(name);
        if (tag != null) go.tag = tag;
        if (parent == null) return go;
        go.transform.parent = parent;
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;
        return go;
    }

    /// <summary>Adds a component with its inspector values: every sound gets a clip named after its
    /// field, every effect the prefab of that name, and every layer mask hits everything.</summary>
    public static T Add<T>(GameObject go, Action<T> set = null) where T : Component
    {
        T c = go.AddComponent<T>();
        foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            if (f.FieldType == typeof(AudioClip)) f.SetValue(c, new AudioClip { name = f.Name });
            else if (f.FieldType == typeof(LayerMask)) f.SetValue(c, (LayerMask)(-1));
            else if (f.FieldType == typeof(ParticleSystem)) f.SetValue(c, Resources.Load<GameObject>(f.Name)?.GetComponent<ParticleSystem>());
        }
        set?.Invoke(c);
        return c;
    }

    /// <summary>Every scene has an object with GetButton, and one with Stats and PerkManager; the
    /// later copies of the second remove themselves.</summary>
    static void Common()
    {
        Add<GetButton>(Obj("Input"));
        GameObject stats = Obj("Stats");
        Add<Stats>(stats);
        Add<PerkManager>(stats);
    }

    static Texture2D Blank(string name) => new Texture2D { name = name };

    static void Menu<T>(string name, bool withSound) where T : MonoBehaviour
    {
        Common();
        GameObject menu = Obj(name);
        Add<T>(menu);
        if (withSound) Add<AudioSource>(menu);
    }

    static void Splash()
    {
        Common();
        Add<SplashScript>(Obj("Splash"), s =>
        {
            s.image1 = Blank("Splash/image1");
            s.image2 = Blank("Splash/image2");
            s.image3 = Blank("Splash/image3");
            s.image4 = Blank("Splash/image4");
        });
    }

    static void GameOver()
    {
        Common();
        Add<GameOverScript>(Obj("GameOver"), g => g.background = Blank("GameOver/picture"));
    }

    static partial void RegisterMatch();
}
